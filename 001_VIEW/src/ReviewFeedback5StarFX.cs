using UnityEngine;
using System.Collections;

public class ReviewFeedback5StarFX : MonoBehaviour {
	
	public UISlider fiveStarSlider;
	
	/// <summary>
	/// Plays the attached sound if a clip is set, then fills the star slider from empty to full.
	/// </summary>
	public void GiveFeedback()
	{
		// Needs an AudioSource on this object or this line throws.
		if(GetComponent<AudioSource>().clip != null)GetComponent<AudioSource>().Play();
		
		if (!fiveStarSlider){ return; }
		fiveStarSlider.gameObject.SetActive(true);
		StartCoroutine(IncreaseStars());
	}

	IEnumerator IncreaseStars(){
		float norm = 0;    

		float duration = 0.1f;
		// Over roughly 0.1 seconds; after the last frame the value is set to 1, so the slider
		// ends full.
		while (norm <= 1)
		{
			fiveStarSlider.value = Mathf.Lerp( 0f, 1f, norm);
			norm += Time.deltaTime / duration;
			yield return null;
		}
		fiveStarSlider.value = 1f;
	}
}
