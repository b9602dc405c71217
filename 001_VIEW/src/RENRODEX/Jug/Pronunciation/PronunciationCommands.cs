/*
 * Holds one private PronunciationVictory field and defines no behaviour.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
	public class PronunciationCommands
	{
		private PronunciationVictory	pronun_victory;
	}
}
