/*
 * Creates the context in Awake with manual launch, which defers its Launch until Start.
 */
using UnityEngine;
using strange.extensions.context.impl;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
	public class PronunciationRoot : ContextView
	{
		void Awake()
		{
			context = new PronunciationContext(this, strange.extensions.context.api.ContextStartupFlags.MANUAL_LAUNCH);
		}
		
		void Start()
		{
			context.Launch();
		}
	}
}
