/*
 * Contract for adapters that wrap an interpreted method and instance as a CLR Delegate. Next links
 * one adapter to another to form a chain, and Combine, Remove and Equals each accept either an
 * adapter or a native Delegate.
 */
using ILRuntime.CLR.Method;
using ILRuntime.Runtime.Intepreter.OpCodes;
using ILRuntime.Runtime.Stack;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
namespace ILRuntime.Runtime.Intepreter
{
	internal interface IDelegateAdapter
	{
		Delegate Delegate
		{
			get;
		}
		IDelegateAdapter Next
		{
			get;
		}
		ILTypeInstance Instance
		{
			get;
		}
		ILMethod Method
		{
			get;
		}
		/// <summary>
		/// Works on the interpreter stack through raw StackObject pointers, so any caller needs an
		/// unsafe context.
		/// </summary>
		unsafe StackObject* ILInvoke(ILIntepreter intp, StackObject* esp, IList<object> mStack);
		IDelegateAdapter Instantiate(ILRuntime.Runtime.Enviorment.AppDomain appdomain, ILTypeInstance instance, ILMethod method);
		bool IsClone
		{
			get;
		}
		IDelegateAdapter Clone();
		Delegate GetConvertor(Type type);
		void Combine(IDelegateAdapter adapter);
		void Combine(Delegate dele);
		void Remove(IDelegateAdapter adapter);
		void Remove(Delegate dele);
		bool Equals(IDelegateAdapter adapter);
		bool Equals(Delegate dele);
	}
}
