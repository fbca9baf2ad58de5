/*
 * Exposes the interpreted ILTypeInstance that stands behind a cross-binding adaptor object.
 */
using ILRuntime.Runtime.Intepreter;
namespace ILRuntime.Runtime.Enviorment
{
	public interface CrossBindingAdaptorType
	{
		ILTypeInstance ILInstance
		{
			get;
		}
	}
}
