/*
 * Keeps a label in step with the FOCUSED_PHONEME global, showing the phoneme converted by
 * PhonemeConverter.Arp2Ipa and wrapped in slashes.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
	public class FocusedPhoneme : MonoBehaviour 
    {
		public void Start()
        {
			Globals.Instance.AddListener<string>(PronunciationVars.FOCUSED_PHONEME, OnPhonemeChanged, true);
		}

        public void OnPhonemeChanged(string phoneme)
        {
			GetComponent<UILabel>().text = "/" + PhonemeConverter.Arp2Ipa(phoneme) + "/";    		
		}
	}
}
