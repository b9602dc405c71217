/*
 * Holds one script action argument in several typed slots. Each action constructor reads only the
 * slot that its GetActionParamType declares for that position. ScriptContent exposes the
 * ScriptContents list as a single value.
 */
using System.Collections.Generic;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class ScriptActionParam
	{
		public ScriptActionParam()
		{
		}

		public ActorVO Actor { get; set; }
		public string String { get; set; }
		public int Integer { get; set; }
		public bool Boolean { get; set; }
		public float Float { get; set; }
		public List<ScriptContentVO> ScriptContents { get; set; }
		public List<List<ScriptContentVO>> categories { get; set; }
		public ScriptItemVO ScriptItem { get; set; }
		public VIEW.RENRODEX.Jug.Common.ResourceVO resource { get; set; }

		/// <summary>
		/// Get yields null unless the list has exactly one entry. Set creates a one-item list when
		/// there is none, and leaves a list of two or more untouched.
		/// </summary>
		public ScriptContentVO ScriptContent
		{
			get
			{
				if (ScriptContents == null || ScriptContents.Count == 0)
				{
					return null;
				}
				if (ScriptContents.Count > 1)
				{
					return null;
				}
				return ScriptContents[0];
			}
			set
			{
				if (ScriptContents == null)
				{
					ScriptContents = new List<ScriptContentVO>();
					ScriptContents.Add(value);
				}
				else
				{
					if (ScriptContents.Count > 1)
					{
						return;
					}
					ScriptContents[0] = value;
				}
			}
		}
	}
}
