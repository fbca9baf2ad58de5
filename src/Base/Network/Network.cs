/*
 * Holds a callback that reports a success flag, a message and an IPAddress, plus shared constants:
 * 0x2000 is 8192, 0x400 is 1024 and 0x4000 is 16384.
 */
using Swift.Lib;
using System.Net;
using System.Net.Sockets;
namespace Base.Network
{
	public delegate void ResolveCallback(bool succ, string msg, IPAddress address);
	public static class NetworkCommon
	{
		public const int MaxPackageSize = 0x2000;
		public const int CompressThreshold = 0x400;
		public const int MaxCacheMessage = 5000;
		public const int TcpSendBuffer = 0x4000;
		public const int TcpRecvBuffer = 0x4000;
		public const int KeepAliveIntervalS = 5;
		public const int KeepAliveTimeoutS = 3;
	}
}
