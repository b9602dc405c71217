/*
 * Shows a particle effect on CORRECT if this object is active. Once the particles have died out,
 * it hides the effect again and dispatches ACK.
 */
using UnityEngine;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
	public class CorrectEffects : MonoBehaviour 
	{
		private bool playing;
		public GameObject parent;
		public ParticleSystem fx;

		private void Start() 
		{
			parent.SetActive(false);
			Dispatcher.Instance.AddListener("CORRECT", OnCorrect);
		}
		
		void OnCorrect ()
		{
			if(gameObject.activeInHierarchy)
			{
				playing = true;
				parent.SetActive (true);
			}
		}

		void Update()
		{
			if (!fx.IsAlive() && playing)
			{
				playing = false;
				fx.Stop();
				parent.SetActive(false);
				Dispatcher.Instance.Dispatch ("ACK");
			}
		}
	}
}
