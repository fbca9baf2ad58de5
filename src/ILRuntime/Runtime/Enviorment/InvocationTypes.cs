/*
 * Internal invocation kinds from Integer 0 to Object 5, with Enum kept separate from Integer.
 */
using ILRuntime.CLR.Method;
using ILRuntime.CLR.TypeSystem;
using ILRuntime.Runtime.Intepreter;
using ILRuntime.Runtime.Stack;
using System;
using System.Reflection.Emit;
namespace ILRuntime.Runtime.Enviorment
{
	internal enum InvocationTypes
	{
		Integer,
		Long,
		Float,
		Double,
		Enum,
		Object
	}
}
