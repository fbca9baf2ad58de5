using System.Net.Sockets;
namespace Base.Tool
{
}
