/*
 * Runtime support types: a size record for each interpreted type, delegate shapes for creating,
 * cloning and reading or writing the fields of CLR objects, and a list of type names paired with
 * method names to prewarm.
 */
using ILRuntime.CLR.Method;
using ILRuntime.CLR.TypeSystem;
using ILRuntime.Runtime.Intepreter;
using System;
namespace ILRuntime.Runtime.Enviorment
{
	public struct TypeSizeInfo
	{
		public ILType Type;
		public int StaticFieldSize;
		public int MethodBodySize;
		public int TotalSize;
	}
	public delegate object CLRCreateDefaultInstanceDelegate();
	public delegate object CLRCreateArrayInstanceDelegate(int size);
	/// <summary>
	/// Because target is passed by ref, the callee may replace the reference the caller holds, so
	/// callers must pass a variable rather than a value.
	/// </summary>
	public delegate object CLRMemberwiseCloneDelegate(ref object target);
	public delegate object CLRFieldGetterDelegate(ref object target);
	public delegate void CLRFieldSetterDelegate(ref object target, object value);
	public struct PrewarmInfo
	{
		public string TypeName;
		public string[] MethodNames;
	}
}
