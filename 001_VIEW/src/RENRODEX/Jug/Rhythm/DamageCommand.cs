/*
 * Applies damage, passed as an int, to health unless god mode or an immortality powerup is active.
 * Dispatches a lose command when health reaches zero.
 */
using UnityEngine;
using strange.extensions.command.impl;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class DamageCommand : EventCommand
	{
		[Inject]
		public IRhythmModel model { get; set; }

		[Inject]
		public IScoreModel score { get; set; }
		
		[Inject]
		public IPowerupModel powerupModel { get; set; }
    	
		public override void Execute()
		{
			if (score.godMode) 
			{
				return;
			}

			// Damage is ignored until the model's time reaches immortalTime, and skipped damage
			// isn't counted either.
			if (model.time < powerupModel.immortalTime) 
			{
				return;
			}

			int damage = (int)evt.data;
			score.damage += damage;
			// Health is clamped at 0. Nothing happens once it is 0, so COMMAND_LOSE goes out only
			// on the hit that takes it to zero.
			if(score.health > 0)
			{
				int current = score.health;
				current -= damage;
				if(current < 0) current = 0;
				score.health = current;

				if(current == 0){
					dispatcher.Dispatch("COMMAND_LOSE");
				}
			}
		}
    }
}
