using UnityEngine;
using UnityEngine.SceneManagement;

public class Temp_LoadLevel : MonoBehaviour {

	public string levelToLoad;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void LoadLevel()
	{
		// Only a null name is skipped; any other string goes to SceneManager.
		if(levelToLoad != null)
			SceneManager.LoadScene( levelToLoad);
	}
}
