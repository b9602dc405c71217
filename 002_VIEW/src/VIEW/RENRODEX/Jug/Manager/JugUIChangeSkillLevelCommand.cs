/*
 * Applies the skill level carried by the event to the game config and logs a SETTINGS/CHANGE/SKILL
 * analytics event. The level's id is added under SKILL when the payload is a SkillLevelVO. Any
 * other payload becomes null, which is still assigned and logged with empty data.
 */
using System.Collections.Generic;
using UnityEngine;

using strange.extensions.command.impl;

using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Manager
{
	public class JugUIChangeSkillLevelCommand : EventCommand
	{
		[Inject]
		public IGameConfigModel gameConfigModel { get; set; }

		[Inject]
		public IObjectivesModel objectiveModel { get; set; }
		
		[Inject(AnalyticsServiceType.ALL)]
		public IAnalyticsService analyticsA { get; set; }
		
		public override void Execute()
		{
			SkillLevelVO skillLevel = evt.data as SkillLevelVO;
			gameConfigModel.skillLevels = gameConfigModel.skillLevels;
			gameConfigModel.skillLevel = skillLevel;
			Dictionary<string, string> eventData = new Dictionary<string, string>();
			if (skillLevel != null)
			{
				eventData.Add("SKILL", skillLevel.id);
			}
			analyticsA.LogEvent("SETTINGS", "CHANGE", "SKILL", 0L, eventData);
		}
	}
}
