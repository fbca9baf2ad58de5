/*
 * Kinds a stack slot can hold, from Null 0 to ArrayReference 11, covering primitives and several
 * reference forms.
 */
using System;
using System.Collections.Generic;
namespace ILRuntime.Runtime.Stack
{
	public enum ObjectTypes
	{
		Null,
		Integer,
		Long,
		Float,
		Double,
		StackObjectReference,
		StaticFieldReference,
		ValueTypeObjectReference,
		ValueTypeDescriptor,
		Object,
		FieldReference,
		ArrayReference
	}
}
