/*
 * Makes the action's actor follow the actor given in p1, or the player when p1 has no actor, by
 * dispatching a single FOLLOW event and finishing at once without waiting for any movement.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Tutorial;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv {
	
	/// <summary>
	/// Script action follow.
	/// Make one actor follow another (including the player).
	/// If no follow target is given, the actor follows the player.
	/// </summary>
	public class ScriptActionFollow : ScriptActionBase {
        public const string ActionKey = "follow";

        public ScriptActionFollow(ActorVO actor, 
	                           ScriptActionParam p1,
	                           ScriptActionParam p2,
                               ScriptActionParam p3,
                               ScriptActionParam p4,
                               ScriptActionParam p5) : base(actor, p1, p2, p3, p4, p5){
		
			theActor = actor;
			followTarget = p1.Actor;
            
		}

        /// <summary>
        /// Only slot 0 (p1) is typed; any other index yields null.
        /// </summary>
        public static System.Type GetActionParamType(int index) {
            switch(index) {
            case 0: return typeof(ActorVO);
            }
            return null;
        }

        private ActorVO theActor { get; set; }
        private ActorVO followTarget { get; set; }

        protected override bool ValidateParams() {
            // Only the follower is required. A null follow target is valid and means the player.
            return theActor != null;

        }
		
		protected override bool Execute() {
			
			if (theActor == null) {
                Debug.LogError("ScriptActionFollow: could not determine who follows whom");
                return false;
            }

            // A null target is passed unchanged in FollowParams; only the log line names the
            // player.
            if (followTarget == null) {
				
				string name = string.Empty;
				if (theActor != null) {
					name = theActor.name;
				}
					
                Debug.Log("ScriptActionFollow: using Player as follow target -- actor " + name + " will follow Player.");
				
            }

            dispatcher.Dispatch("FOLLOW", new FollowParams { actor = theActor, actorFollowTarget = followTarget });
			
			// Finish follows the dispatch directly, so the script moves on as soon as following
			// has been requested.
			Finish();
			
		    return true;
		}
		
	}
}
