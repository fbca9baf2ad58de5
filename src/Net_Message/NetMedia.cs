using Swift.Lib;
using Base.Network;
namespace Net_Message
{
}
