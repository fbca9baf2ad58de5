/*
 * Declares the callback receiving connection outcome, the connection, and error text.
 */
using System.Net.Sockets;
using UnityEngine;


namespace Swift
{
    public delegate void ConnectedCallback(bool succ, RpcConnection conn, string errDesc);
}
