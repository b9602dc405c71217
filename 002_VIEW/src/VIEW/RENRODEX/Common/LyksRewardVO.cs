using UnityEngine;

using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Common {
	/// <summary>
	/// A reward whose Expression runs in the expression engine. It is remembered in persistence
	/// under REWARD_ + ID once it succeeds.
	/// </summary>
	public class LyksRewardVO {
		public const string REWARD_PREFIX = "REWARD_";

		public LyksRewardVO()
		{

		}
		public IExpressionEngine ee { get; set; }
		public string ID {get;set;} //the unique ID.
		public string Name {get;set;} //the game designer Name
		public string Expression {get;set;} //the game play logic adjustments

		/// <summary>
		/// The text that is displayed to the user
		/// </summary>
		/// <value>The text.</value>
		public string Text {get;set;} //the player text
		/// <summary>
		/// True when a key exists, whatever its value. Setting false still writes 1, so there is no
		/// way to reset it here.
		/// </summary>
		public bool Persist {
			get {
				return PersistenceModel.main.hasValue(REWARD_PREFIX + ID);
			}
			set { //always only set to true 
				PersistenceModel.main.setInt(REWARD_PREFIX + ID, 1);
			}
		}

		/// <summary>
		/// Execute this reward with its expression in the give expression engine.
		/// </summary>
		public bool Execute() {
			// ee must be set before the call. Granting happens inside the engine, and the reward
			// is marked persisted only on a true result.
			var er = ee.parse(Expression).execute(ExpressionOptions.GRANT_RESOURCES);
			if(er != null) {
				if ( er.boolResult ) {		
					Persist = true;
				}
				return er.boolResult;
			}
			return false;
		}
	}
}
