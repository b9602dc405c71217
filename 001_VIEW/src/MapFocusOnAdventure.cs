/*
 * Slides a map object along the z axis so a chosen object ends at a set depth from the map camera,
 * either at once or eased over focusTime by a logistic curve. Reassigning testGO while running
 * starts the eased focus on the new object.
 */
using System.Collections;
using UnityEngine;

public class MapFocusOnAdventure : MonoBehaviour
{
	public GameObject mapCamera;
	public GameObject map;
	
	public float focusDistance = 0.2f;
	public float focusTime = 1f;
	private float mapCamOffset;
	private float endTime;

	public GameObject testGO;
	private GameObject test;

	public void Focus(GameObject obj, bool instant) { StartCoroutine(FocusOnAdventure(obj, instant)); }

	private bool inited = false;
	void Init() {
		if(inited == false) {
			// Taken only on the first focus, so later map moves keep the first camera-to-map z
			// gap.
			mapCamOffset = mapCamera.transform.position.z - map.transform.position.z;
			inited = true;
		}
	}
	
	public IEnumerator FocusOnAdventure(GameObject go, bool instant)
	{
		Init();
		Vector3 origPos = map.transform.position;
		Vector3 targetPos = new Vector3(map.transform.position.x,
										map.transform.position.y,
										origPos.z - go.transform.position.z + focusDistance + mapCamOffset);
		
		if(!instant) {
			float elapsedTime = 0f;
			while(elapsedTime <= focusTime)
			{
				elapsedTime += Time.deltaTime;
				float t = elapsedTime / focusTime;
				// Logistic ease centred on t = 0.5; it gives about 0.0025 at t = 0 and about
				// 0.9975 at t = 1.
				float sigmoid = 1.0f / (1.0f + Mathf.Exp(-(t-0.5f)*12.0f)); 
				map.transform.position = Vector3.Lerp(origPos, targetPos, sigmoid);
				yield return null;
			}
		}
		// Lands exactly on the target, removing the curve's leftover gap; the instant case reaches
		// only this line.
		map.transform.position = targetPos;

	}

	void Start() {
	    test = testGO;
	}
	
	void Update() {
	    if(testGO != test) {
	        StartCoroutine(FocusOnAdventure(testGO, false));
	        test = testGO;
	    }
	}
}
