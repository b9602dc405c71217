/*
 * Moves the object along a five-point Bezier curve to a waypoint while aiming it along a second
 * Bezier curve of look points. MoveToWaypoint builds both control polygons from the current
 * transform and the waypoint, stamps the start time and raises the flags. Each Update then
 * evaluates both curves at an eased parameter until the trip ends, then snaps to the end points.
 * Abort stops the motion, AbortLookOnly only the turning, and gizmos draw the curves once they are
 * built.
 */
using UnityEngine; 

public class BezierCam : MonoBehaviour { 
	public Transform overview;
	
	/// <summary>
	/// Each polygon holds five points: 0 is the start, 4 the end, 2 the middle, and 1 and 3 the
	/// handles. Start allocates them, so MoveToWaypoint must not run before Start.
	/// </summary>
	private Vector3[] MoveControlPolygon;
	private Vector3[] LookControlPolygon;
	private bool MoveControlPolygonReady;
	private bool LookControlPolygonReady;
	
	private double bezierStartTime;
	private Vector3 lookTarget;
	private bool MoveOnCurve;
	private bool LookAtTarget;
	
	public float MoveSpeed = 1.0f;
	public float PullAwaySpeed = 9.0f;

// Use this for initialization 
	void Start () { 
		MoveControlPolygon = new Vector3[5];
		LookControlPolygon = new Vector3[5];
		
		MoveOnCurve = false;
		LookAtTarget = false;
	} 

	void Update()
	{
		BezierMove();
	}
	public void MoveToWaypoint (Transform waypoint) { 
		Vector3 lookpos = waypoint.forward + waypoint.position;
		
		SetupBezierLookPoints(waypoint.position, lookpos);
		SetupBezierMovePoints(waypoint.position, lookpos);
		
		bezierStartTime = Time.time;
		MoveOnCurve = true;
		LookAtTarget = true;
	} 
	 
	public bool MovingOnCurve(){
		return MoveOnCurve;
	}
	
	public void Abort(){
		MoveOnCurve = false;
	}
	
	public void AbortLookOnly(){
		LookAtTarget = false;
	}
	
	void BezierMove () { 
		if (!MoveOnCurve) {
			return;
		}
		// Elapsed seconds times MoveSpeed, so the trip lasts 1/MoveSpeed seconds: 1 gives one
		// second, 0.5 gives two.
		float tdiff = (float)((Time.time - bezierStartTime) * MoveSpeed); 
		if (tdiff >= 1f){ 
			transform.position = MoveControlPolygon[4]; 
			lookTarget = LookControlPolygon[4];
			MoveOnCurve = false; 
		} else {
			// Cosine easing of tdiff: 0 gives 0, 0.25 gives about 0.146 and 0.5 gives 0.5, so the
			// move starts and ends slowly.
			float h = (-Mathf.Cos(tdiff*Mathf.PI)+1)/2; 
			transform.position = Bez_eval(h, MoveControlPolygon);
			 
			lookTarget = Bez_eval(h, LookControlPolygon);
		}
		
		if (LookAtTarget){
			transform.LookAt(lookTarget);
		}
		} 
	
	/// <summary>
	/// De Casteljau evaluation on a copy, so the control polygon is left unchanged. The inner loop
	/// runs downward so Q[i-1] still holds the previous level when Q[i] is blended, and the final
	/// blend after the loops completes level n. At least two points are needed.
	/// </summary>
	Vector3 Bez_eval(float t, Vector3[] P) { 
		Vector3 point;
		Vector3[] Q = new Vector3[P.Length];
		for (int index=0; index<P.Length; index++){
			Q[index] = P[index];
			}
		
		int n = P.Length-1; 
	
		for (int j = 1; j < n; j++){ 
			for (int i = n; i >= j; i--){ 
	            Q[i] = (1-t)*Q[i-1]+t*Q[i]; 
	           } 
	    }
	    
	    point =  (1-t)*Q[n-1]+t*Q[n];; 
	   
		return point; 
	}
	void SetupBezierControlPoly(Vector3 startp, Vector3 startd, Vector3 endp, Vector3 endd, Vector3 mid, Vector3[] controlPoly, float endPointVelecoity) { 
		const int Center = 2;
		controlPoly[0] = startp; 
		controlPoly[4] = endp; 
		controlPoly[Center] = mid;
		// Each handle extends its end point away from its direction point by the factor: startp
		// (0,0,1), startd (0,0,0) and factor 9 give (0,0,10).
		controlPoly[1] = (startp-startd) * endPointVelecoity + startp; 
		controlPoly[3] = (endp-endd) * endPointVelecoity + endp;
	}
	
	void SetupBezierLookPoints(Vector3 newPos, Vector3 newLook){ 
		Vector3 mid, center;
		Vector3 vec_end, vec_start;
			
		Vector3 oldPos = transform.position;
		Vector3 oldLook = transform.forward + transform.position;
		center = (oldPos + newPos) / 2;
		
		// Compute the localgoal for the look handle
		vec_end = newLook - newPos;
		vec_start = oldLook - oldPos;
		// Example: both views along +z, old position at the origin, new at (10,0,0). The averaged
		// direction (0,0,1), scaled by the look-point distance 10 and added to center (5,0,0),
		// gives (5,0,10). Opposite views average to zero, leaving mid at center.
		mid = (vec_end + vec_start) / 2;
		mid.Normalize();
		
		Vector3 delta = newLook - oldLook;
		mid = mid * delta.magnitude + center;
		//We want to pull the look target toward the center.
		if (overview != null) {
			// The look curve's middle height is set to the chord center's height, so the camera
			// looks down toward the center from the overview height.
			mid.y = center.y;
		}
		Vector3 start = transform.forward + transform.position;
		// Start is one unit in front of the camera and the camera position is its direction point,
		// so the first handle reaches further forward, and the last one lies beyond the new look
		// point.
		SetupBezierControlPoly(start, transform.position, newLook, newPos, mid, LookControlPolygon, PullAwaySpeed);
		LookControlPolygonReady = true;
	}
	
	void SetupBezierMovePoints(Vector3 newPos, Vector3 newLook){ 
		Vector3 mid, center;
		Vector3 vec_end, vec_start;
			 
		Vector3 oldPos = transform.position;
		Vector3 oldLook = transform.forward + transform.position;
		center = (oldPos + newPos) / 2;
		
		// Compute the localgoal for the move handle
		vec_end = newPos - newLook;
		// Reversed vectors put the middle point behind the views; the same example gives (5,0,-10)
		// before any overview height.
		vec_start = oldPos - oldLook;
		mid = (vec_end + vec_start) / 2;
		mid.Normalize();
		
		Vector3 delta = newPos - oldPos;
		mid = mid * delta.magnitude + center;
		if (overview != null) {
			mid.y = overview.position.y;
		}
		Vector3 start = transform.forward + transform.position;
		// The start direction point lies in front of the camera, so the first handle pulls the
		// camera backward, and the end handle sits behind the waypoint, opposite its look point.
		SetupBezierControlPoly(transform.position, start, newPos, newLook, mid, MoveControlPolygon, PullAwaySpeed);
		MoveControlPolygonReady = true;
	}

	//Do some debug drawing.
	void OnDrawGizmos () { 
		if (MoveControlPolygonReady) {
			const int vertexCount = 90;
			// The Ready flags are set by the first MoveToWaypoint. The curve is sampled at i/89
			// for i from 1 to 88, then joined to the end point.
			float dt = vertexCount-1, localt;	
			
			Vector3 start = MoveControlPolygon[0];
			
			Gizmos.color = new Color(1, 0, 0, 1);
			for (int i = 1; i < vertexCount-1; i++) { 
				localt = i / dt;	
				Vector3 end = Bez_eval(localt, MoveControlPolygon);
				Gizmos.DrawLine(start, end); 
				start = end;
			} 
			//Draw the last line
			Vector3 lastPos = MoveControlPolygon[MoveControlPolygon.Length-1];
			Gizmos.DrawLine(start, lastPos);
			
			//Draw the control polygon
			Gizmos.color = new Color(1, 1, 0, 1);
			for (int i = 1; i < MoveControlPolygon.Length; i++) { 
				Gizmos.DrawLine(MoveControlPolygon[i-1], MoveControlPolygon[i]); 
			} 

			
		} 
	
		if (LookControlPolygonReady) { 
			const int vertexCount = 200;
			float dt = vertexCount-1, localt;	

			Vector3 start = LookControlPolygon[0];			
			//Draw the curve
			Gizmos.color = new Color(0, 1, 0, 1);
			for (int i = 1; i < vertexCount-1; i++) { 
				localt = i / dt;	
				Vector3 end = Bez_eval(localt, LookControlPolygon);
				Gizmos.DrawLine(start, end); 
				start = end;
			} 
			
			//Draw the last line
			Vector3 lastPos = LookControlPolygon[LookControlPolygon.Length-1];
			Gizmos.DrawLine(start, lastPos);

			//Draw the control polygon
			Gizmos.color = new Color(0, 1, 1, 1);
			for (int i = 1; i < LookControlPolygon.Length; i++) { 
				Gizmos.DrawLine(LookControlPolygon[i-1], LookControlPolygon[i]); 
			} 
		} 
	} 


	} 
