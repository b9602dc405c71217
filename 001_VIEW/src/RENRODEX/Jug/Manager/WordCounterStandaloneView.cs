/*
 * Shows the number of entries in the progress.words.dict global on four digit counters, one for
 * each decimal place. The count is read when the view is enabled and again whenever that
 * dictionary global changes.
 */
namespace VIEW.RENRODEX.Jug.Manager
{
	using UnityEngine;
	using VIEW.RENRODEX.Common;
	using VIEW.RENRODEX.Common.Model;
	using System.Collections.Generic;

	public class WordCounterStandaloneView : MonoBehaviour
	{
		public TallyCounterPositions onesCounter;
		public TallyCounterPositions tensCounter;
		public TallyCounterPositions hundredsCounter;
		public TallyCounterPositions thousandsCounter;
		
		public  WordCounterStandaloneView()
		{
			
		}

		public void Start()
		{
			Globals.Instance.AddListener<Dictionary<string, int>>("progress.words.dict",SetTallyToNumber, true);
		}

		private void OnEnable()
		{
			SetScore(Globals.Instance.Get<Dictionary<string, int>>("progress.words.dict").Count);
		}

		public void SetTallyToNumber(Dictionary<string, int> words)
		{
			SetScore(words.Count);
		}

		private void SetScore(int count)
		{
			// All four counters must be assigned. If any is missing, nothing is set.
			if(!this.onesCounter || !this.tensCounter || !this.hundredsCounter || !this.thousandsCounter) {
				Debug.LogError ("TallyCounter missing assignments!");
				return;
			}
			
			// Digits are taken from the right-hand end of the decimal string. For 1234, ones is 4,
			// tens 3, hundreds 2 and thousands 1. For 7, ones is 7 and the others are 0.
			string s = count.ToString ();
			int ones = int.Parse (string.Empty + s [s.Length - 1]);
			int tens = s.Length > 1 ? int.Parse (string.Empty + s [s.Length - 2]) : 0;
			int hundreds = s.Length > 2 ? int.Parse (string.Empty + s [s.Length - 3]) : 0;
			int thousands = s.Length > 3 ? int.Parse (string.Empty + s [s.Length - 4]) : 0;
			
			this.onesCounter.SetToPosition (ones);
			// Higher counters are set only once the count reaches their place. For 42, the
			// hundreds and thousands counters keep whatever position they already had.
			if (count >= 10) {
				this.tensCounter.SetToPosition (tens);
			}
			if (count >= 100) {
				this.hundredsCounter.SetToPosition (hundreds);
			}
			if (count >= 1000) {
				this.thousandsCounter.SetToPosition (thousands);
			}
		}

	}
}
