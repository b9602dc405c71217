/*
 * Shows a word count on four tally counters, one per decimal digit. init loads the count from the
 * number of entries in progress.words.dict, IncrementTally adds one up to that size, and
 * SetTallyToNumber redraws only when the tracked count disagrees with the given dictionary's size.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class WordCounterView : View
	{
		public TallyCounterPositions onesCounter, tensCounter, hundredsCounter, thousandsCounter;
		private int currentCount;

		public void SetTallyToNumber(System.Collections.Generic.Dictionary<string,int> words)
		{
			int count = words.Count;
			if(count != currentCount)
			{
				Debug.LogWarning("This shouldn't happen!");
				SetScore(count);
			}
		}

		private void SetScore(int count)
		{
			// Any unassigned counter aborts without updating currentCount.
			if(!onesCounter || !tensCounter || !hundredsCounter || !thousandsCounter)
			{
				Debug.LogError("TallyCounter missing assignments!");
				return;
			}

			// Digits are read from the decimal string: 347 gives ones 7, tens 4, hundreds 3 and
			// thousands 0; only the last four digits are ever shown.
			string countString = count.ToString();
			int onesValue = int.Parse(string.Empty + countString[countString.Length-1]);
			int tensValue = countString.Length > 1 ? int.Parse(string.Empty + countString[countString.Length-2]) : 0;
			int hundredsValue = countString.Length > 2 ? int.Parse(string.Empty + countString[countString.Length-3]) : 0;
			int thousandValue = countString.Length > 3 ? int.Parse(string.Empty + countString[countString.Length-4]) : 0;


			onesCounter.SetToPosition(onesValue);
			// A counter moves only once count reaches its place, so for 7 the tens, hundreds and
			// thousands counters keep their previous positions.
			if(count >= 10)
			{
				tensCounter.SetToPosition(tensValue);
			}
			if(count >= 100)
			{
				hundredsCounter.SetToPosition(hundredsValue);
			}
			if(count >= 1000)
			{
				thousandsCounter.SetToPosition(thousandValue);
			}
			currentCount = count;
		}		

		public void IncrementTally()
		{
			// Caps the tally at the dictionary size, so extra increments are ignored.
			if(currentCount+1 <= Globals.Instance.Get<System.Collections.Generic.Dictionary<string, int>>("progress.words.dict").Count)
			{
				SetScore(currentCount+1);
			}
		}

		public void init()
		{
			SetScore(Globals.Instance.Get<System.Collections.Generic.Dictionary<string, int>>("progress.words.dict").Count);
		}
	}
}
