/*
 * Caches the object's AudioSource, Animator and UISprite at Start, switches the effect objects
 * off, then runs InitStar. The star stays hidden and silent for initPause seconds, then the sound
 * plays, the sprite shows and the "flyin" state starts. With fxOnAnimStop set, the effects switch
 * on only after that animation reaches its end.
 */
using UnityEngine;
using System.Collections;

public class AdventureRewardStar : MonoBehaviour {
	
	private Animator animator = null;
	private AudioSource audioSource = null;
	private UISprite sprite = null;
	public float initPause = 0f;
	public bool fxOnAnimStop = false;
	public GameObject[] fxSystems;
	
	
	IEnumerator InitStar() 
	{
		if (audioSource)
		{
			audioSource.Stop();
		}
		
		if (sprite)
		{
			sprite.enabled = false;
		}
		
		if(initPause > 0f)
		{
			yield return new WaitForSeconds(initPause);
		}
		
		if (audioSource)
		{
			audioSource.Play();
		}
	
		if (sprite)
		{
			sprite.enabled = true;
		}
		
		if (animator)
		{
			animator.Play("flyin");
		}
		
		if(fxOnAnimStop)
		{
			// Polls layer 0 once per frame until normalizedTime reaches 1, which is one full pass
			// of the current state.
			while(animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1) 
			{
				yield return null;
			}
			
			if (fxSystems != null && fxSystems.Length > 0)
			{
				foreach(GameObject g in fxSystems)
				{
					g.SetActive(true);
				}
			}
		}
	}
	
	void TurnFXOff()
	{
		if(fxOnAnimStop)
		{
			if (fxSystems != null && fxSystems.Length > 0)
			{
				foreach(GameObject g in fxSystems)
				{
					g.SetActive(false);
				}
			}
		}
	}
	
	// Use this for initialization
	void Start () 
	{
		try
		{
			audioSource = GetComponent<AudioSource>();
			animator = GetComponent<Animator>();
			sprite = GetComponent<UISprite>();
		}
		catch(System.Exception)
		{
			Debug.LogError("Star prefab missing audiosource or animator or sprite");
		}
		
		TurnFXOff();
		
		StartCoroutine(InitStar());
	}
	
}
