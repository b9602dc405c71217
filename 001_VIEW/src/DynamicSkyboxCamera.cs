using UnityEngine;

public class DynamicSkyboxCamera : MonoBehaviour {
	
	Camera cam;

	/// <summary>
	/// ASYMPTOTIC limits how far the skybox camera can stray, while LINEAR scales its offset
	/// without any limit.
	/// </summary>
	public enum TrackingAlgorithm {SCALED_ASYMPTOTIC, SCALED_LINEAR};
	
	public Vector3 WorldCenter { get; set; }
	public Vector3 SkyboxCenter { get; set; }
	public TrackingAlgorithm trackingAlgorithm { get; set; }
	public float Scale = 5.0f; //how much to scale by for linear tracking	
	
	// Use this for initialization
	void Start () {
		cam = GetComponent<Camera>();
		if (cam == null) {
			Debug.LogError("Must be attached to a Camera object");
		}
	}
	
	// Update is called once per frame
	void LateUpdate () {
		// Copies the main camera each frame after it has moved, so the skybox stays in step with
		// it.
		Camera main = Camera.main;
		if (main == null) return;
		
		cam.orthographic = main.orthographic;
		cam.orthographic = main.orthographic;
		
		transform.rotation = main.transform.rotation;
		
		SetPosition(main);
		
		cam.fieldOfView = main.fieldOfView;
		
		//update rendering box
		cam.pixelRect = main.pixelRect;
	}
	
	void SetPosition(Camera main)
	{
		Vector3 delta = main.transform.position - WorldCenter;
		switch (trackingAlgorithm) {
			case TrackingAlgorithm.SCALED_ASYMPTOTIC:
				AsymptoticPosition(delta);
				break;
			case TrackingAlgorithm.SCALED_LINEAR:
				LinearPosition(delta);
				break;
		}
	}
	
	// Linear calculation for the transform
	void LinearPosition(Vector3 delta) {
		transform.position = (delta * Scale) + SkyboxCenter;
	}
	
	// Asymptotic calculation for the transform
	void AsymptoticPosition(Vector3 delta) {
		Vector3 final = AsymptoticCalculation(delta, Scale);
		transform.position = final + SkyboxCenter;
	}
	
	// calculates the asymptotic transform
	Vector3 AsymptoticCalculation(Vector3 delta, float target) {
		// Offsets are in hundreds of world units before the curve is applied.
		delta /= 100.0f;
		
		float x = AsymptoticEquations(delta.x);
		float y = AsymptoticEquations(delta.y);
		float z = AsymptoticEquations(delta.z);
		
		Vector3 aTarget = target * new Vector3(x, y, z);
		
		return aTarget;
	}
	
	// part of the asymptotic transform
	float AsymptoticEquations(float x) {	
		// y = x^4/(x^4+x^2) = x^2/(x^2+1): 0 at 0, 0.5 at 1, tending to 1, so a camera 100 units
		// from WorldCenter is offset Scale*0.5.
		float xCal = (x*x*x*x) + (x*x);
		float y = (x*x*x*x)/ (xCal);
		// At x = 0 the division is 0/0, so it is set to zero.
		if (xCal == 0) y = 0;
		
		if (y > 1) y = 0;
		// Sign is restored because the even powers lose it.
		if (x < 0) y = -y;
		return y;
	}
}
