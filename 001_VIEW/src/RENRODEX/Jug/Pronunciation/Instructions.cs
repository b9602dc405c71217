/*
 * Shows the localized microphone instruction for three seconds each time the object is enabled,
 * and counts how many times it has been shown in INSTRUCTIONS_SEEN.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;


namespace VIEW.RENRODEX.Jug.Pronunciation
{

	public class Instructions : MonoBehaviour
	{

		private bool logSeen = false;
		private float  startTime;

		void OnEnable()
		{
			UILabel label = gameObject.GetComponentInChildren<UILabel>();
			label.text = LanguageService.Instance.HandleText(Globals.Instance.Get<string>("sheet.strings.pronunciation_mic_instruction.text"), label, -1, Globals.Instance.Get<float>("sheet.config.arabic_line_width_multiplier.value"));
			logSeen = true;
			int instructions = Globals.Instance.Get<int>(PronunciationVars.INSTRUCTIONS_SEEN);
			// The counter is bumped in Update only after an enable that stays visible. The first
			// four enables read 0 to 3 and show the text; the fifth reads 4 and hides it at once.
			if(instructions > 3)
			{
				gameObject.SetActive(false);
			}
			startTime = Time.time;
		}

		void Update()
		{
			if(logSeen)
			{
				int instructions = Globals.Instance.Get<int>(PronunciationVars.INSTRUCTIONS_SEEN);
				Globals.Instance.Set(PronunciationVars.INSTRUCTIONS_SEEN, ++instructions);
				logSeen = false;
			}
			
			if(Time.time > startTime+3)
			{
				gameObject.SetActive(false);
			}
			
		}
	}
}
