/*
 * Interpreter exception handler kinds Catch 0, Finally 1 and Fault 2.
 */
namespace ILRuntime.CLR.Method
{
	internal enum ExceptionHandlerType
	{
		Catch,
		Finally,
		Fault
	}
}
