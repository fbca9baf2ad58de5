/*
 * Debugger stepping modes from None to Out, and value kinds numbered from Object 0 to String 4.
 */
using System;
using System.Net.Sockets;
using ILRuntime.Runtime.Debugger.Protocol;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.CLR.TypeSystem;
using ILRuntime.Runtime.Stack;
using ILRuntime.Runtime.Debugger;
namespace ILRuntime.Runtime.Debugger
{
	public enum StepTypes
	{
		None,
		Into,
		Over,
		Out
	}
	public enum ValueTypes
	{
		Object,
		Null,
		Integer,
		Boolean,
		String
	}
}
