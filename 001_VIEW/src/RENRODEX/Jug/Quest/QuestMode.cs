/*
 * String constants naming three quest modes: prompt, always and never.
 */
namespace VIEW.RENRODEX.Jug.Quest {

	public class QuestMode {
		public static string PROMPT = "PROMPT";
		public static string ALWAYS = "ALWAYS";
		public static string NEVER = "NEVER";
	}
}
