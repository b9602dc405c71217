using UnityEngine;

/// <summary>
/// Moves, shrinks and fades an NGUI element according to its ground distance from the map camera.
/// </summary>
public class mapnguiCWoffset : MonoBehaviour {
	
	//  true toggles
	public bool transformOut = false;
	public bool scaleOut = false;
	public bool fadeOut = false;
	
	//  serialized settings for the effects
	public Vector3 transAmount = Vector3.zero;
	public float startTransAt = 1.0f;
	public float endTransAt = 1.1f;
	//  initial reference values
	private Vector3 origPos;
	private Vector3 targetPos;
	
	public float startScaleAt = 1.0f;
	public float endScaleAt = 2.0f;
	//  initial reference values
	private Vector3 origScale;
	
	public float startFadeAt = 0.5f;
	public float endFadeAt = 1.0f;
	//  initial reference values
	private Color origColor;
	
	//  components to contain/reference
	private UISprite sprite;
	private UILabel label;
	private UITexture texture;
	private Camera cam;
	
	
	//  vanilla engine functions
	void Start(){
		Init();
	}
	
	
	
	// figure out what is attached and set some baseline values
	private void Init(){
		
		//  store the base pos, scale, and color
		origPos = transform.localPosition;
		// Target is the start local position plus transAmount, captured once at Start; later moves
		// of the object are not picked up.
		targetPos = new Vector3(	transform.localPosition.x + transAmount.x, 
									transform.localPosition.y + transAmount.y,
									transform.localPosition.z + transAmount.z);
		origScale = transform.localScale;
		
		//  attempt to connect components to this object
		if (GetComponent<UISprite>() != null){
			sprite = GetComponent<UISprite>();
			origColor = sprite.color;
		} else if (GetComponent<UILabel>() != null){
			label = GetComponent<UILabel>();
			origColor = label.color;
		} else if (GetComponent<UITexture>() != null){
			texture = GetComponent<UITexture>();
			origColor = texture.color;
		}
		
		//  grab the cam
		cam = GameObject.Find("3DMapCamera").GetComponent<Camera>();
	}
	
	
	
	private void TransformMe(float distanceToCam){
		if (distanceToCam < startTransAt){
			transform.localPosition = origPos;
			return;
		}
		
		//  determine a location between origPos and targetPos based on the current distance from the cam
		Vector3 mapLerpPosition = Vector3.Lerp(origPos, targetPos, (distanceToCam - startTransAt) / endTransAt);
		//  then apply the position
		transform.localPosition = mapLerpPosition;
	}
	
	
	
	private void ScaleMe(float distanceToCam){
		//  simple embiggening effect
		//  we haven't gotten close enough yet, so reset and end early
		if (distanceToCam < startScaleAt){
			transform.localScale = origScale;
			return;
		}
		
		// Shrinks to zero at startScaleAt + endScaleAt, e.g. 1 + 2 gives zero scale at distance 3.
		Vector3 mapLerpPosition = Vector3.Lerp(origScale, Vector3.zero, (distanceToCam - startScaleAt) / endScaleAt);
		transform.localScale = mapLerpPosition;
	}
	
	
	
	private void FadeMe(float distanceToCam){
		//  we haven't gotten close enough yet, so reset and end early
		if (distanceToCam < startFadeAt){
			SetColor(origColor);
			return;
		}
		
		// Alpha reaches 0 at startFadeAt + endFadeAt, e.g. 0.5 + 1.0 gives fully transparent at
		// 1.5; the colour keeps the original RGB.
		float lerpValue = Mathf.Lerp(origColor.a, 0.0f, (distanceToCam - startFadeAt) / endFadeAt);
		Color newColor = new Color(origColor.r, origColor.g, origColor.b, lerpValue);
		SetColor(newColor);
	}
	
	
	
	private void SetColor(Color c){
		if (sprite != null){
			sprite.color = c;
			return;
		}
		
		if (label != null){
			label.color = c;
			return;
		}
		
		if (texture != null){
			texture.color = c;
			return;
		}
	}
	
	
	
	 void LateUpdate () {
		//  the distance to the camera is relevant for all three effects, so create it here
		//  set the cam's y-portion in the vector to 0, so the notion of "distance" is the road length from the node to the cam
		Vector3 camPositionAtRoad = new Vector3(cam.transform.position.x, 0, cam.transform.position.z);
		float distanceToCam = Vector3.Distance(camPositionAtRoad, transform.position);
		
		if (transformOut){
			TransformMe(distanceToCam);
		}
		
		if (scaleOut){
			ScaleMe(distanceToCam);
		}
		
		if (fadeOut){
			FadeMe(distanceToCam);
		}

	}
}
