/*
 * Debug command that starts a goal from shell-style arguments {commandName, goalId}. It moves the
 * Rigidbody of every actor in the goal's cast to that actor's ActorPosition art contract, then
 * dispatches COMMAND_START_GOAL with the id. Every failed check logs an error and returns before
 * anything moves.
 */
using strange.extensions.command.impl;
using System;
using UnityEngine;
using VIEW.RENRODEX.ACC;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class TestStartGoalCommand : EventCommand
	{
		[Inject]
		public IAdvModel model { get; set; }

		override public void Execute()
		{
			string[] argAll = evt.data as string[];
			if (argAll == null || argAll.Length == 0)
			{
				Debug.LogError("Must provide args to " + this.GetType().ToString());
				return;
			}

			// Exactly two entries are expected, for example {"startgoal", "g1"}; argAll[0] is
			// echoed back as the usage text.
			if (argAll.Length != 2)
			{
				Debug.LogError("Incorrect number of args\n" + "Usage: " + argAll[0]);
				return;
			}

			string goalId = argAll[1];
			if (String.IsNullOrEmpty(goalId))
			{
				Debug.LogError("Please pass a goal id string to TestStartGoalCommand");
				return;
			}

			GoalVO goalVo = model.getGoalByID(goalId);
			if (goalVo == null)
			{
				Debug.LogError("TestStartGoalCommand: Could not find goal with id: " + goalId);
				return;
			}
			// The player is found through its actor id and used as a key into the goal's cast map;
			// this lookup only checks that the goal has a player position.
			ArtCodeContract playerPosition = ArtCodeContractLibrary.Instance.FindOne(ArtLabels.ActorPosition, goalVo.cast[model.getActorByID(model.playerActorId)]);
			if (playerPosition == null)
			{
				Debug.LogError("TestStartGoalCommand: Could not find ArtCodeContract goal player position for " + goalVo.location);
				return;
			}

			// Every cast actor needs a Rigidbody in its children and a matching position contract.
			// MovePosition and MoveRotation apply the contract transform's position and rotation.
			foreach (ActorVO actor in goalVo.cast.Keys)
			{
				Rigidbody rigidbody = actor.gameObject.GetComponentInChildren<Rigidbody>();
				ArtCodeContract startPosition = ArtCodeContractLibrary.Instance.FindOne(ArtLabels.ActorPosition, goalVo.cast[actor]);
				rigidbody.MovePosition(startPosition.transform.position);
				rigidbody.MoveRotation(startPosition.transform.rotation);
			}

			dispatcher.Dispatch("COMMAND_START_GOAL", goalId);
		}
	}
}
