/*
 * Event command that groups background effect objects by their contract's integer id into a jagged
 * array indexed by id, stored in the model. Slots for absent ids stay null. The array length is
 * the largest id plus one, with the id capped at MAX_EFFECT_LEVEL.
 */
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using VIEW.RENRODEX.ACC;
using VIEW.RENRODEX.Common;
using System.Collections.Generic;

namespace VIEW.RENRODEX.Jug.Common
{
	public class FindBackgroundEffectsCommand : EventCommand
	{
		[Inject]
		public IBackgroundSceneModel model { get; set; }
		
		static public readonly int MAX_EFFECT_LEVEL = 1024;
		
		public override void Execute ()
		{
			ArtCodeContract[] effects = ArtCodeContractLibrary.Instance.FindAll(CommonArtLabels.Effect);
			int maxLength = 0;
			
			Dictionary<int, List<GameObject>> effectsDictionary = new Dictionary<int, List<GameObject>>();
			
			foreach (ArtCodeContract effect in effects)
			{
				int index;
				// An unparsable id leaves index at 0, so such effects join group 0.
				int.TryParse(effect.id, out index);
				if(index > maxLength)
				{
					maxLength = index;
				}
				
				if(!effectsDictionary.ContainsKey(index))
				{
					effectsDictionary.Add(index, new List<GameObject>());
				}
				
				List<GameObject> list = effectsDictionary[index];
				list.Add(effect.gameObject);
			}
			
			
			//gets the lowest number unless someone sends in an int that large
			if (maxLength > MAX_EFFECT_LEVEL)
			{
				maxLength = MAX_EFFECT_LEVEL;
				Debug.LogError("Effects in background go to "+maxLength+" which exceeds MAX_EFFECT_LEVEL of "+MAX_EFFECT_LEVEL);
			}
			
			// E.g. ids 0, 2, 2 give length 3: slot 0 holds one object, slot 1 is null and slot 2
			// holds two.
			GameObject[][] outputArray = new GameObject[maxLength + 1][];
			
			
			// Negative ids, or ids above the cap, are logged and dropped.
			foreach(KeyValuePair<int, List<GameObject>> kvp in effectsDictionary)
			{				
				//handle the case where the id is less than zero or larger than 1024
				if(kvp.Key < 0 || kvp.Key >= outputArray.Length)
				{
					Debug.LogError("Effects are out of bounds with id :"+kvp.Key);
					continue;
				}
				
				outputArray[kvp.Key] = new GameObject[kvp.Value.Count];
				
				for(int i = 0; i < kvp.Value.Count; i++)
				{
					outputArray[kvp.Key][i] = kvp.Value[i];
				}
			}
			
			model.effects = outputArray;

		}
	}
}
