using Game.Config;
using Google.Protobuf;
using Google.Protobuf.Collections;
using lime;
using ProtoBuf;
using Swift.Lib;
namespace Net_Message
{
}
