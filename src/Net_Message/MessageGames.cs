using Game.Config;
using Google.Protobuf;
using Google.Protobuf.Collections;
using ProtoBuf;
using Swift.Lib;
namespace Net_Message
{
}
