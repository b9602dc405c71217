/*
 * Wraps a Scalar named by the given id and exposes its integer value as an ObjectiveState.
 */
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Quest {
	public class ObjectiveProgress
	{
		private Scalar _scalar = new Scalar();

		public ObjectiveProgress(string id)
		{
			_scalar.id = id;
		}

		public int state{
			get{
				return _scalar.value;
			}

			set{
				_scalar.value = value;
			}
		}

		public bool ProgressViewed()
		{
			// Viewing turns New or Updated into InProgress and returns true; any other state is
			// left alone.
			if(state == ObjectiveState.Updated || state == ObjectiveState.New){
				state = ObjectiveState.InProgress;
				return true;
			}

			return false;
		}
	}
}
