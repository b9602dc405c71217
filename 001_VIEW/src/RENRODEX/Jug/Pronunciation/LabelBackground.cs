/*
 * Colors a label background by the AUDIO_TIME global. It shows full highlight while the time lies
 * in [start, end], fades linearly over ramp seconds on either side, and uses the lowlight
 * otherwise; special swaps in a second pair of colors.
 */
using UnityEngine;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
	public class LabelBackground : MonoBehaviour 
	{

		public Color lowlight; 
		public Color hightlight; 
		public Color special_lowlight; 
		public Color special_hightlight; 

		private UIWidget widget;

		[HideInInspector]
		public float start;
		[HideInInspector]
		public float end;
		[HideInInspector]
		public bool special;

		private float ramp = .2f;

		public int width 
		{
			get{ return widget.width; }
			set{ widget.width = value; }
		}

		public int height 
		{
			get{ return widget.height; }
			set{ widget.height = value; }
		}

		void Awake()
		{
			widget = GetComponent<UIWidget>();
		}

		private void Start() 
		{
			Globals.Instance.AddListener<float>(PronunciationVars.AUDIO_TIME, OnTimeChanged,true);
		}
		
		private void OnTimeChanged(float time)
		{
			Color ll = lowlight;
			Color hl = hightlight;
			if(special)
			{
				ll = special_lowlight;
				hl = special_hightlight;
			}

			if(time >= start && time <= end)
			{
				widget.color = hl;
			}
			else if (time >= start-ramp && time < start)
			{
				// Fade in: with start 1.0 and time 0.9, percent is (0.9 - 0.8) / 0.2 = 0.5,
				// halfway between the two colors.
				float percent = (time-(start-ramp))/ramp;
				Color newColor = Color.Lerp(ll, hl, percent);
				widget.color = newColor;
			}
			else if(time <= end+ramp && time > end)
			{
				// Fade out mirrors it: end 2.0 and time 2.05 give 1 - 0.05 / 0.2 = 0.75.
				float percent = 1f-(time-(end))/ramp;
				Color newColor = Color.Lerp(ll, hl, percent);
				widget.color = newColor;
			}
			else
			{
				widget.color = ll;
			}
		}
	}
}
