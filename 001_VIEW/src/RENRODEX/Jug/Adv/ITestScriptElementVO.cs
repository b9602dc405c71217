/*
 * Fluent script element builder whose setters return the builder for chaining. Actor accepts
 * either an id string or an ActorVO, CamType takes the CamType enum, and Param has string, bool,
 * int and float overloads.
 */
using System;

namespace VIEW.RENRODEX.Jug.Adv
{
	public interface ITestScriptElementVO
	{
		ITestScriptElementVO CamPosition (string val);
		ITestScriptElementVO CamType (CamType val);
		ITestScriptElementVO Actor (string val);
		ITestScriptElementVO Actor (ActorVO val);
		ITestScriptElementVO Action (string val);
		ITestScriptElementVO Conditional (string val);
		ITestScriptElementVO OnCompleteAction (string val);
		ITestScriptElementVO Param (string val);
		ITestScriptElementVO Param (bool val);
		ITestScriptElementVO Param (int val);
		ITestScriptElementVO Param (float val);
	}
}
