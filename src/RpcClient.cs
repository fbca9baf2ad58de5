/*
 * Holds at most one RpcConnection and passes sends and packet limits to it. TryToConnect disposes
 * any current connection, then asks NetworkBehaviour to connect and keeps the new connection only
 * on success. The constructor subscribes to NetworkBehaviour's connection-lost event, and Dispose
 * unsubscribes. Lost events for other connections are ignored. Only passive losses raise
 * OnConectionLost.
 */
using UnityEngine;
using Swift;
using Swift.Lib;

public class RpcClient
{
    public RpcClient()
    {
        NetworkBehaviour.Instance.OnConnectionLost += OnClientConnectionLost;
    }

    public RpcConnection Conn { get; protected set; }
    public event System.Action OnConectionLost;
    public bool IsConnected{
        get{ return (Conn != null && Conn.IsConnected);}
    }

    public void Dispose(string desc = null)
    {
        Dispose(true, desc);
    }

    public void Dispose(bool disposing, string desc)
    {
        // Unsubscribing happens even when disposing is false or there is no connection; after
        // Dispose, losses on a later connection from TryToConnect are no longer noticed.
        if (disposing && Conn != null)
        {
            Conn.Dispose(desc);
            LastDisposeDesc = Conn.GetLastDisposeDesc();
            Conn = null;
            // Clearing the event drops every subscriber along with the connection.
            OnConectionLost = null;
        }

        NetworkBehaviour.Instance.OnConnectionLost -= OnClientConnectionLost;
    }

    public void Post(ushort reqID, Dbase args)
    {
        // Post and SendMessage need a live Conn; after Dispose or a failed connect, Conn is null
        // and these calls throw.
        Conn.SendMessage(reqID, args, true);
    }
    public void SendMessage(int cookie, ushort reqID, Dbase args)
    {
        Conn.SendMessage(cookie, reqID, args, true);
    }

    public void SetMaxSendPktLen(int len)
    {
        if (Conn != null)
            Conn.SetMaxSendPktLen(len);
    }

    public void SetMaxRecvPktLen(int len)
    {
        if (Conn != null)
            Conn.SetMaxRecvPktLen(len);
    }

    public void TryToConnect(string host, int port, ConnectedCallback callback)
    {
        if (Conn != null)
        {
            // Replacing a connection this way leaves LastDisposeDesc untouched.
            Conn.Dispose(null);
            Conn = null;
        }

        NetworkBehaviour.Instance.Connnect(host, port, (bool _succ, RpcConnection conn, string _errDesc) =>
        {
            if (_succ)
            {
                Conn = conn;
                Conn.CanReceive = true;
            }

            // The caller is told the result on failure too, with the error text, while Conn stays
            // null.
            callback(_succ, conn, _errDesc);
        });
    }

    public string LastDisposeDesc;

    private void OnClientConnectionLost(RpcConnection conn, bool passive, System.Object desc)
    {
        if (Conn == null)
            return;
        if (Conn != conn)
            return;

        // The dispose description is recorded for both kinds of loss before the passive check, so
        // LastDisposeDesc is up to date even when no event is raised.
        LastDisposeDesc = conn.GetLastDisposeDesc();
        if (!passive)
            return;

        if (OnConectionLost != null)
            OnConectionLost();
    }
}
