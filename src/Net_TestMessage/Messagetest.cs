using Game.Config;
using Swift.Lib;
using ILRuntime.Runtime;
using ILRuntime.CLR.Method;
namespace Net_TestMessage
{
}
