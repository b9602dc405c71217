/*
 * Starts the immortality powerup: it refills health to maximum and sets the end time to
 * immortalLength after the later of the song time and allCorrectTime. Example: time 10,
 * allCorrectTime 15 and length 5 give 20, while allCorrectTime 8 gives 15.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class ImmortalPowerupCommand : EventCommand
	{
		public ImmortalPowerupCommand() : base()
		{

		}

		[Inject]
		public IRhythmModel model { get; set; }

		[Inject]
		public IScoreModel scoreModel { get; set; }

		[Inject]
		public IPowerupModel powerupModel { get; set; }

		public override void Execute()
		{
			double start = powerupModel.allCorrectTime > model.time ? powerupModel.allCorrectTime : model.time;
			if(scoreModel.health < scoreModel.maxHealth)
			{
				scoreModel.health = scoreModel.maxHealth;
			}
			powerupModel.immortalTime = start + powerupModel.immortalLength;
		}

	}
}
