/*
 * Debugger reply codes in which both enums set OK to 0, so zero means success.
 */
using ILRuntime.Runtime.Debugger;
using ILRuntime.Runtime.Intepreter;
namespace ILRuntime.Runtime.Debugger.Protocol
{
	public enum AttachResults
	{
		OK,
		AlreadyAttached
	}
	public enum BindBreakpointResults
	{
		OK,
		TypeNotFound,
		CodeNotFound
	}
}
