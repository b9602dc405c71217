/*
 * Fluent builder for script content with two bool flags, an addressee, and text, audio and
 * face-animation setters in IL and L1 pairs. Each setter returns the builder for chaining.
 */
namespace VIEW.RENRODEX.Jug.Adv
{
	public interface ITestScriptContentVO
	{
		ITestScriptContentVO IsPunctuation (bool val);
		ITestScriptContentVO IsInstructions (bool val);
		ITestScriptContentVO AddresseeActor (string val);
		ITestScriptContentVO TextIL (string val);
		ITestScriptContentVO TextL1 (string val);
		ITestScriptContentVO AudioIL (string val);
		ITestScriptContentVO AudioL1 (string val);
		ITestScriptContentVO FaceAnimIL(string val);
		ITestScriptContentVO FaceAnimL1(string val);
	}
}
