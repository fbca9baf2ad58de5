/*
 * Kinds a debugger variable can take, numbered from Normal 0 and ending with Error, NotFound,
 * Timeout and Pending at 10 to 13.
 */
using System;
using ILRuntime.Runtime.Stack;
using ILRuntime.CLR.TypeSystem;
namespace ILRuntime.Runtime.Debugger
{
	public enum VariableTypes
	{
		Normal,
		FieldReference,
		PropertyReference,
		TypeReference,
		IndexAccess,
		Invocation,
		Integer,
		Boolean,
		String,
		Null,
		Error,
		NotFound,
		Timeout,
		Pending
	}
}
