/*
 * Drives a review popup and a feedback popup. A rating strictly between empty and full swaps to
 * the feedback popup, and the feedback slider can copy the review slider. Submitting stores the
 * rating and text in globals, runs review_divert and closes the menu.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

public class ReviewFeedbackToggle : MonoBehaviour {

	public GameObject reviewPopup;
	public GameObject feedbackPopup;
	public UISlider reviewStarCount;
	public UISlider feedbackStarCount;
	public UILabel feedbackString;
	public UIInput feedbackInput;
	
	// show the feedback popup for any rating between none and full stars
	public void CheckReviewValue(){
		if (reviewStarCount.value == 0f){ return; }
		if (reviewStarCount.value >= 1f){ return; }

		ShowFeedbackPopup();
	}
	
	
	public void SubmitFeedback(){
		string message = feedbackInput.value;
		// The rating is the slider value times its step count, floored. With 4 steps, 0.5 gives 2
		// and a full slider gives 4.
		int rating = Mathf.FloorToInt(feedbackStarCount.value * feedbackStarCount.numberOfSteps);
		
		Globals.Instance.Set("feedback.rating", rating);
		Globals.Instance.Set("feedback.review", message);
		ShellExecuter.Instance.Execute("review_divert");

		// Requires a MenuView on the same object to close the popup.
		gameObject.GetComponent<MenuView>().Close();
	}
	
	void ShowFeedbackPopup(){
		reviewPopup.SetActive(false);
		feedbackPopup.SetActive(true);
	}
	
	
	public void UpdateFeedbackPopupStarCount(){
		feedbackStarCount.value = reviewStarCount.value;
	}
	
	
	public void GetFeedback(){
		Debug.Log(feedbackStarCount.value);
		Debug.Log(feedbackString.text);
	}
	
	
	/// <summary>
	/// Only logs an error for each missing group of references and keeps running.
	/// </summary>
	void Start(){
		if (reviewPopup == null || feedbackPopup == null){
			Debug.LogError("Missing UI Assignment!");
		}
		if (reviewStarCount == null || feedbackStarCount == null){
			Debug.LogError("Missing UI Assignment!");
		}
		if (feedbackString == null){
			Debug.LogError("Missing UI Assignment!");
		}
	}
}
