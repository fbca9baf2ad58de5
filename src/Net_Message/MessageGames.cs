using Game.Config;
using Swift.Lib;
namespace Net_Message
{
}
