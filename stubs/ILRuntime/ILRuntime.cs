// Stand-in for the ILRuntime interpreter's core types, which the ILRuntime pieces in src/ILRuntime
// name (IDelegateAdapter, CrossBindingAdaptorType, TypeSizeInfo) but nothing in the game uses:
// each is an empty type.
namespace ILRuntime.CLR.TypeSystem
{
    public class ILType
    {
    }
}

namespace ILRuntime.CLR.Method
{
    public class ILMethod
    {
    }
}

namespace ILRuntime.Runtime.Intepreter
{
    public class ILTypeInstance
    {
    }

    public class ILIntepreter
    {
    }
}

namespace ILRuntime.Runtime.Stack
{
    public struct StackObject
    {
    }
}

namespace ILRuntime.Runtime.Enviorment
{
    public class AppDomain
    {
    }
}
