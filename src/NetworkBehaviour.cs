/*
 * Drives RPC on the Unity main loop. It tracks each outgoing request by a numeric cookie until a
 * reply or its deadline arrives, and forwards server-initiated messages to MessageDispatcher.
 * Connection, message and response events from RpcConnection go through
 * MainLooper.Instance.Execute before being handled. LateUpdate expires overdue requests every
 * frame, so each registered callback gets either the reply or a timeout result. The entry is
 * removed first, so a reply that arrives after its timeout is dropped.
 */
using System.Collections.Generic;
using UnityEngine;
using Swift;
using Swift.Lib;

/// <summary>
/// 网络基础驱动
/// </summary>
/// <remarks>
/// <para>1.负责remote调用, 超时管理.</para>
/// </remarks> 
public class NetworkBehaviour : MonoBehaviour
{
    public delegate void UpdateCallback();

    /// <summary>
    /// Update事件
    /// </summary>
    public event UpdateCallback OnUpdate;

    /// <summary>
    /// 断线回调
    /// </summary>
    public event RpcConnection.ConnectionLostCallback OnConnectionLost;

    /// <summary>
    /// 单例对象
    /// </summary>
    public static NetworkBehaviour Instance { get; private set; }

    /// <summary>
    /// 请求缓存
    /// </summary>
    protected Dictionary<int, RpcRequestInfo> requestDic;

    /// <summary>
    /// Call this method in derivers if you override this method
    /// </summary>
    protected virtual void Awake()
    {
        // Subscribes to the static RpcConnection events; Instance points at the most recently
        // awakened object.
        requestDic = new Dictionary<int,RpcRequestInfo>();
        RpcConnection.OnConnectionLost += new RpcConnection.ConnectionLostCallback(_OnConnectionLost);
        RpcConnection.OnMsgArrived += new RpcConnection.RpcMessageCallback(_OnRpcRequest);
        RpcConnection.OnResponseArrived += new RpcConnection.RpcResponseCallback(_OnRpcResponse);
        Instance = this;
    }

    /// <summary>
    /// Call this method in derivers methods if you override it
    /// </summary>
    protected virtual void LateUpdate()
    {
        this.CheckRequestTimeout();
        if (OnUpdate != null)
        {
            OnUpdate();
        }
    }

    /// <summary>
    /// 异步连接
    /// </summary>
    /// <param name="host"></param>
    /// <param name="port"></param>
    /// <param name="callback"></param>
    public void Connnect(string host, int port, ConnectedCallback callback)
    {
        var client = new NetClient(host, port);
        client.ConnectAsyn(_OnClientConnected, callback);
    }

    /// <summary>
    /// The caller's callback travels as the state object. On failure it gets a null connection and
    /// the error code.
    /// </summary>
    private void _OnClientConnected(bool succ, RpcConnection conn, string errCode, object state)
    {
        MainLooper.Instance.Execute(() =>
        {
            var callback = (ConnectedCallback)state;
            if (callback != null)
            {
                if (succ)
                {
                    callback(true, conn, null);
                }
                else
                {
                    callback(false, null, errCode);
                }
            }
        });
    }

    private void _OnConnectionLost(RpcConnection conn, bool passive, object desc)
    {
        MainLooper.Instance.Execute(() =>
        {
            if (this.OnConnectionLost != null)
            {
                this.OnConnectionLost(conn, passive, desc);
            }
        });
    }
    private void _OnRpcRequest(RpcConnection conn, int cookie, ushort msgID, Dbase args)
    {
        MainLooper.Instance.Execute(() =>
        {
            OnRpcRequest(conn, cookie, msgID, args);
        });
    }

    private void _OnRpcResponse(RpcConnection conn, int cookie, Dbase response)
    {
        MainLooper.Instance.Execute(() =>
        {
            OnRpcReply(conn, cookie, response);
        });
    }

    /// <summary>
    /// 检查超时的RPC请求
    /// </summary>
    protected void CheckRequestTimeout()
    {
        if (this.requestDic == null || this.requestDic.Count == 0)
        {
            return;
        }
        var nowTime = Swift.TimeUtil.GetTime();
        // Expired cookies are collected first and handled after the loop, because RequestTimeout
        // removes entries and a Dictionary cannot change while it is being enumerated.
        LinkedList<int> cookies = null;
        foreach (var tmp in this.requestDic)
        {
            var requestInfo = tmp.Value;
            if (requestInfo.Deadline < nowTime)
            {
                if (cookies == null)
                {
                    cookies = new LinkedList<int>();
                }
                cookies.AddLast(tmp.Key);
            }
        }
        if (cookies != null)
        {
            foreach (var cookie in cookies)
            {
                RequestTimeout(cookie);
            }
        }
    }

    /// <summary>
    /// 异步请求
    /// </summary>
    /// <param name="reqID"></param>
    /// <param name="args"></param>
    /// <param name="callback"></param>
    /// <param name="timeout"></param>
    public void SendAsyn(RpcClient client, ushort reqID, Dbase args, RpcRequestCallback callback, long timeout = 4000)
    {
        // The entry is added to the table before sending. With a null client nothing is sent and
        // the deadline is 1000 past now, so the callback later receives a timeout result.
        var requestInfo = new RpcRequestInfo();
        requestInfo.RequestId = reqID;
        requestInfo.Callback = callback;
        requestInfo.RequestArgs = args;
        requestInfo.Cookie = Instance.BuildCookie();
        if (client != null)
        {
            requestInfo.Deadline = Swift.TimeUtil.GetTime() + timeout;
        }
        else
        {
            requestInfo.Deadline = Swift.TimeUtil.GetTime() + 1000;
        }
        this.requestDic.Add(requestInfo.Cookie, requestInfo);
        if (client != null)
        {
            client.SendMessage(requestInfo.Cookie, reqID, args);
        }
    }


    /// <summary>
    /// 请求超时
    /// </summary>
    /// <param name="cookie"></param>
    protected void RequestTimeout(int cookie)
    {
        // The callback gets a new Dbase that holds only errType set to ErrorCode.Timeout.
        RpcRequestInfo requestInfo;
        if (!requestDic.TryGetValue(cookie, out requestInfo))
        {
            return;
        }
        requestDic.Remove(cookie);
        var state = new Dbase();
        state["errType"] = ErrorCode.Timeout;
        requestInfo.Callback(state);
    }


    private void OnRpcReply(RpcConnection conn, int cookie, Dbase response)
    {
        // Cookie 0 marks replies nobody waits for, such as Post without a callback; BuildCookie
        // never produces it.
        if (cookie == 0)
        {
            return;
        }
        RpcRequestInfo requestInfo;
        // Unknown cookies are dropped, including replies whose request was already removed by a
        // timeout.
        if(!this.requestDic.TryGetValue(cookie, out requestInfo))
        {
            return;
        }
        this.requestDic.Remove(cookie);

        requestInfo.Callback(response);
    }

    private void OnRpcRequest(RpcConnection conn, int cookie, ushort msgID, Dbase args)
    {
        // DISCONNECT messages, and messages on a connection that is no longer connected, are not
        // dispatched.
        if (msgID == NetMsgType.DISCONNECT)
        {
            return;
        }

        if (conn.IsConnected)
        {
            this.ProcessRpcRequest(conn, cookie, msgID, args);
        }
    }

    /// <summary>
    /// Override point; the default hands every message to MessageDispatcher.ProcessCommand.
    /// </summary>
    protected virtual void ProcessRpcRequest(RpcConnection conn, int cookie, ushort msgID, Dbase args)
    {
        MessageDispatcher.ProcessCommand(msgID, args);
    }

    public class RpcRequestInfo
    {
        /// <summary>
        /// Absolute time in Swift.TimeUtil.GetTime units after which CheckRequestTimeout expires
        /// the request.
        /// </summary>
        public long Deadline { get;  set; }
        public int Cookie;
        public ushort RequestId;
        public Dbase RequestArgs;
        public RpcRequestCallback Callback;
    }

    private int reqCookieSeed = 0;

    /// <summary>
    /// Returns 1, 2, 3 and so on. After int.MaxValue the increment wraps negative and the seed
    /// restarts at 1, so 0 and negative cookies never appear.
    /// </summary>
    public int BuildCookie()
    {
        this.reqCookieSeed++;
        if (this.reqCookieSeed < 1)
        {
            this.reqCookieSeed = 1;
        }
        return this.reqCookieSeed;
    }

}
