using Game.Config;
using ProtoBuf;
using Swift.Lib;
using ILRuntime.Runtime;
using ILRuntime.CLR.Method;
namespace Net_TestMessage
{
}
