/*
 * Moves a transition object between two map transforms with a TweenTransform, then spawns an
 * optional end effect at the destination and destroys itself. With no tween, the finish step runs
 * at once.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Map
{
	public class MapTransistion : MonoBehaviour
	{
		public TweenTransform 	tween;
		public GameObject		endEffect;
		
		private Transform		end;
		
		public void SetPath(Transform start, Transform _end)
		{	
			end = _end;
			
			if (tween == null)
			{
				OnTweenComplete();
				return;
			}
			
			tween.from = start;
			tween.to = _end;
			
			tween.AddOnFinished(OnTweenComplete);
			
			// Resetting before playing restarts the tween from the start, even if it has run
			// before.
			tween.ResetToBeginning();
			tween.PlayForward();
		}
		
		public void OnTweenComplete()
		{
			if (endEffect != null)
			{
				GameObject effect = GameObject.Instantiate(endEffect, 
															Vector3.zero, 
															endEffect.transform.rotation) as GameObject;
				if (end != null)
				{
					effect.transform.parent = end;
					effect.transform.position = end.position;
				}
			}
			
			GameObject.Destroy(gameObject);
			
		}
	}
}
