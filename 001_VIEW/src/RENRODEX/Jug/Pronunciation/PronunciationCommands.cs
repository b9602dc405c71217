using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Common.Pooling;
using helpers.localization;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
	/// <summary>
	/// Holds an unused victory command field.
	/// </summary>
	public class PronunciationCommands
	{
		private PronunciationVictory	pronun_victory;
	}
}
