using UnityEngine;

public class AWSInitializer : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
		// Kept across scene loads so the SDK's attached component outlives each scene.
		DontDestroyOnLoad(gameObject);
		Amazon.UnityInitializer.AttachToGameObject(gameObject);
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


}
