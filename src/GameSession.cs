/*
 * Keeps the single active game session: a FIFO of requests that a coroutine sends one at a time
 * over the current RpcClient, logging in again first whenever the client is gone. SendAsyn,
 * SendAsyn_Lock and ResendRequest stamp each request with a sequential command cookie under "_p1"
 * and enqueue it. The coroutine peeks at the head, sends it through NetworkBehaviour.SendAsyn,
 * waits for a reply or timeout, and only then dequeues it, so a request that times out or loses
 * its connection is sent again after reconnecting. After a relogin the server's last processed
 * cookie is kept so handlers can ask whether a command already ran. Post bypasses the queue and
 * the cookies.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Swift;
using Swift.Lib;
using ProjectS.Game;
using Game.Statistics;

public class GameSession
{
    /// <summary>
    /// Current connection. It is null after DestroyCurClient until a successful relogin in
    /// TryToConnect installs a new one, and Post does nothing while it is null.
    /// </summary>
    private RpcClient curRpcClient = null;
    /// <summary>
    /// Dispose description read back from the client when it was destroyed; cleared when a new
    /// client is adopted.
    /// </summary>
    public string disposeDesc;

    /// <summary>
    /// global session
    /// </summary>
    static public GameSession Instance = null;

    /// <summary>
    /// A queued command. Args wraps the caller's data under "args" and carries the cookie under
    /// "_p1", and cookie mirrors the value SendRequest returned. With RenewCookie set, a resend
    /// after a timeout, network error or simulated disconnect takes a fresh cookie; otherwise the
    /// resend carries the same "_p1".
    /// </summary>
    public class Request
    {
        public ushort ReqID;
        public Swift.Lib.Dbase Args;
        public long Timeout;
        public bool RenewCookie;
        public int cookie;
        public RpcRequestCallback Callback;
    }

    /// <summary>
    /// The head stays queued while it is in flight and is removed only once a final response is
    /// handled, so it can be resent after a reconnect.
    /// </summary>
    private Queue<Request> sendQueue;
    /// <summary>
    /// True while a send coroutine runs; SendRequest starts a new one only when it is false.
    /// </summary>
    private bool isInSend;
    private IEnumerator sendRoutine;
    /// <summary>
    /// Cookie of the request most recently handed to the network, compared by
    /// LastCommandProcessedByServer.
    /// </summary>
    private int lastClientSendCmdCookie = -1;
    /// <summary>
    /// Server "lastCookie" from the latest successful relogin. It stays -1 until then, which makes
    /// both processed checks return false.
    /// </summary>
    private int lastServerProcessCmdCookie = -1;
    static public Action<Dbase> onSendAsynEvent;
    static public Action<Dbase> onReceivedResponse;
    static public Action onSendAsynWaitEvt;
    static public Action onSendAsynWaitEndEvt;
    static public Action onEvStartRelogin;
    static public Action onEvEndRelogin;
    static public Action onEvEndReloginSucc;
    static public Action onEvStartDisposePlayer;
    static public Action onEvEndDisposePlayer;
    static public Action<string> onEvBackToLogin;

    /// <summary>
    /// Next command cookie handed out by TakeNewCookie, starting at 0.
    /// </summary>
    public int cmdCookie = 0;
    /// <summary>
    /// Set only while onEvEndReloginSucc handlers run, so the processed checks log an error when
    /// called at any other time.
    /// </summary>
    private bool allowCheckCommandHasProcessed = false;

    /// <summary>
    /// Becomes the global Instance and registers the listener's message callbacks. A null client
    /// leaves the session unconnected until a queued send runs the relogin path.
    /// </summary>
    public GameSession(RpcClient client)
    {
        Instance = this;
        GameSessionListener.RegisterAllCallback();

        sendQueue = new Queue<Request>();
        isInSend = false;

        if (client != null)
        {
            curRpcClient = client;
            disposeDesc = null;
            curRpcClient.OnConectionLost += new Action(_OnConnectionLost);
        }
        onSendAsynWaitEndEvt += OnHandleSendAsynWaitEndEvt;
    }

    /// <summary>
    /// Stops the stored send loop, removes the callbacks, destroys the client and clears the queue.
    /// Pending requests get no callback.
    /// </summary>
    public void Dispose()
    {
        onSendAsynWaitEndEvt -= OnHandleSendAsynWaitEndEvt;
        if (isInSend && sendRoutine != null && null != NetworkBehaviour.Instance)
        {
            NetworkBehaviour.Instance.StopCoroutine(sendRoutine);
        }
        GameSessionListener.UnRegisterAllCallback();
        DestroyCurClient("BACK_TO_LOGIN");
        sendQueue.Clear();
        sendQueue = null;
        sendRoutine = null;
        Instance = null;
    }

    private void DestroyCurClient(string disposeDesc)
    {
        if (curRpcClient != null)
        {
            curRpcClient.Dispose(disposeDesc);
            this.disposeDesc = curRpcClient.LastDisposeDesc;
            curRpcClient = null;
        }
    }

    public void DebugDestoryCurClient()
    {
        DestroyCurClient("DEBUG_DESTROY");
    }

    /// <summary>
    /// Sends outside the queue, without a command cookie and without reconnecting. Without a
    /// callback the message goes out with RPC cookie 0, whose reply NetworkBehaviour ignores. With
    /// a callback, a timeout or network error is only logged and the callback is not called.
    /// </summary>
    public void Post(ushort reqID, Swift.Lib.Dbase args, RpcRequestCallback callback = null, int timeout = 8000)
    {
        if (curRpcClient == null)
        {
            LogManager.Instance.Debug("curRpcClient is not exist");
            return;
        }
        var reqArgs = new Swift.Lib.Dbase();
        reqArgs["args"] = args;
        reqArgs["post"] = true;
        if (callback == null)
            curRpcClient.SendMessage(0, reqID, reqArgs);
        else
        {
            NetworkBehaviour.Instance.SendAsyn(
                curRpcClient,
                reqID,
                reqArgs,
                (response) =>
            {
                var errType = response.QueryInt("errType");
                if (errType == ErrorCode.Timeout || errType == ErrorCode.NetException)
                {
                    Swift.LogManager.Instance.Debug("post asyn msg failed, reqId: {}", reqID);
                    return;
                }
                callback(response);
            }, timeout);
        }
    }

    /// <summary>
    /// 异步使用这个
    /// </summary>
    /// <param name="reqID"></param>
    /// <param name="args"></param>
    /// <param name="callback"></param>
    public Request SendAsyn(ushort reqID, Swift.Lib.Dbase args, RpcRequestCallback callback, bool enableWait = true, long timeout = 4000, bool renewCookie = false)
    {
        // The caller's data is nested under "args" so that "_p1" can be added beside it.
        var reqArgs = new Swift.Lib.Dbase();
        reqArgs["args"] = args;
        var request = new Request()
        {
            ReqID = reqID,
            Args = reqArgs,
            Callback = callback,
            Timeout = timeout,
            RenewCookie = renewCookie,
        };
        // The cookie is assigned and the request queued at once; the actual send happens later in
        // the coroutine.
        request.cookie = this.SendRequest(request);
        return request;
    }

    /// <summary>
    /// 异步使用这个
    /// </summary>
    /// <param name="reqID"></param>
    /// <param name="args"></param>
    /// <param name="callback"></param>
    public Request SendAsyn_Lock(ushort reqID, Swift.Lib.Dbase args, RpcRequestCallback callback)
    {
        // Returns null without queuing when the request at the head of the queue has the same
        // ReqID. Only the head is checked, so a matching request further back does not stop this
        // one.
        if (sendQueue.Count > 0)
        {
            var localRequest = sendQueue.Peek();
            if (localRequest != null && localRequest.ReqID == reqID)
            {
                return null;
            }
        }
        var reqArgs = new Swift.Lib.Dbase();
        reqArgs["args"] = args;
        var request = new Request()
        {
            ReqID = reqID,
            Args = reqArgs,
            Callback = callback,
            Timeout = 4000,
            RenewCookie = false,
        };
        request.cookie = this.SendRequest(request);
        return request;
    }

    /// <summary>
    /// Acts only when disconnected. The started loop connects only if a request is queued; with an
    /// empty queue it stops at its first check.
    /// </summary>
    public void ReConnect()
    {
        if (this.IsConnected())
            return;
        NetworkBehaviour.Instance.StartCoroutine(CoroutineSendRequest());
    }

    /// <summary>
    /// Queues the same Request object again, overwriting its "_p1" and cookie with a fresh value.
    /// </summary>
    public Request ResendRequest(Request request)
    {
        request.cookie = SendRequest(request);
        return request;
    }

    /// <summary>
    /// The cookie is written into Args before enqueueing, so the value sent matches the one
    /// returned. A coroutine is started only when none is running; otherwise the running loop
    /// reaches this request in turn.
    /// </summary>
    private int SendRequest(Request request)
    {
        var cookie = TakeNewCookie();
        request.Args["_p1"] = cookie;
        sendQueue.Enqueue(request);
        if (!isInSend && sendQueue.Count != 0)
        {
            isInSend = true;
            sendRoutine = CoroutineSendRequest();
            NetworkBehaviour.Instance.StartCoroutine(sendRoutine);
        }
        return cookie;
    }

    /// <summary>
    /// Returns the current counter, then advances it. After the call that returns 2147483647 the
    /// counter wraps to int.MinValue, and every negative value is returned as 0 until the counter
    /// climbs back to non-negative.
    /// </summary>
    private int TakeNewCookie()
    {
        var result = cmdCookie;
        cmdCookie = cmdCookie + 1;
        if (result < 0)
        {
            result = 0;
        }
        return result;
    }

    /// <summary>
    /// Intended for onEvEndRelogin handlers; outside that window it logs an error but still
    /// answers. Example: with lastCookie 5 from the relogin, cookie 4 or 5 gives true and 6 gives
    /// false.
    /// </summary>
    public bool CommandProcessedByServer(int cookie)
    {
        if (allowCheckCommandHasProcessed == false)
        {
            LogManager.Instance.Error("only excute this func in reconnect event!");
        }
        if (lastServerProcessCmdCookie < 0)
        {
            return false;
        }
        return lastServerProcessCmdCookie >= cookie;
    }

    /// <summary>
    /// Same comparison against the cookie of the request last sent, which tells whether the command
    /// in flight when the connection broke already ran on the server.
    /// </summary>
    public bool LastCommandProcessedByServer()
    {
        if (allowCheckCommandHasProcessed == false)
        {
            LogManager.Instance.Error("only excute this func in reconnect event!");
        }
        if (lastServerProcessCmdCookie < 0)
        {
            return false;
        }
        return lastServerProcessCmdCookie >= lastClientSendCmdCookie;
    }

    /// <summary>
    /// coroutine send request
    /// </summary>
    protected IEnumerator CoroutineSendRequest()
    {
        // Each pass handles the request at the head of the queue: it ensures a connection, sends,
        // waits, and then either retries the same head or dequeues it and runs its callback.
        while (true)
        {
            try
            {
                if (onSendAsynWaitEvt != null)
                {
                    onSendAsynWaitEvt();
                }
                // Queue drained, so the loop is marked finished and the next SendRequest starts a
                // new one.
                if (sendQueue.Count == 0)
                {
                    sendRoutine = null;
                    isInSend = false;
                    if (onSendAsynWaitEndEvt != null)
                    {
                        onSendAsynWaitEndEvt();
                    }
                    break;
                }
            }
            catch (Exception e)
            {
                LogManager.Instance.Exception(e);
                break;
            }

            // try to reconnect
            var results = new bool[2] { false, false };
            yield return NetworkBehaviour.Instance.StartCoroutine(TryToConnect(results));
            // The user cancelled or login refused the relogin, so the loop ends and the queued
            // requests stay where they are.
            if (results[0])
            {
                this.sendRoutine = null;
                if (onSendAsynWaitEndEvt != null)
                {
                    onSendAsynWaitEndEvt.Invoke();
                }
                yield break;
            }
            Request requestInfo = null;
            bool responseDone = false;
            Dbase response = null;
            try
            {

                if (results[1])
                {
                    if (onSendAsynEvent != null)
                    {
                        onSendAsynEvent(new Dbase("relogin", true));
                    }
                }
                else
                {
                    if (onSendAsynEvent != null)
                    {
                        onSendAsynEvent(new Dbase("relogin", false));
                    }
                }
                // Peek rather than Dequeue, because the request stays queued until its reply is
                // handled.
                requestInfo = sendQueue.Peek();
                lastClientSendCmdCookie = requestInfo.Args.QueryInt("_p1");
                // NetworkBehaviour calls this with either the server reply or a timeout result
                // once the deadline passes, which bounds the wait below.
                NetworkBehaviour.Instance.SendAsyn(curRpcClient, requestInfo.ReqID, requestInfo.Args, _response =>
                {
                    response = _response;
                    responseDone = true;
                }, requestInfo.Timeout);
            }
            catch (Exception e)
            {
                LogHelper.LogError(string.Format("Exception:[Info]{0}\n[StackTrace]:{1}", e.Message, e.StackTrace));
                MsgBoxMgr.Instance.ShowOKMessage(string.Empty, LanguageMgr.Instance.GetText("GAMESESSION_352", "网络处理异常2"), null);
                // A failed send drops the head, so a later loop does not repeat it.
                if (requestInfo != null)
                {
                    sendQueue.Dequeue();
                }
                sendRoutine = null;
                isInSend = false;
                break;
            }

            // wait reponse
            while (!responseDone)
            {
                yield return 0;
            }

            // proccess reponse
            try
            {
                if (onReceivedResponse != null)
                {
                    onReceivedResponse(response);
                }
                var errType = response.QueryInt("errType");
                // Simulated disconnect: the client is destroyed and the head kept, so the next
                // pass reconnects through TryToConnect and resends it.
                if (errType == ErrorCode.SimuDisconnected)
                {
                    Swift.LogManager.Instance.Debug("simulate disconnected.", requestInfo.Args);
                    DestroyCurClient("SIMU_DISCONNECT");
                    var tmpRequestInfo = sendQueue.Peek();
                    if (tmpRequestInfo.RenewCookie)
                    {
                        tmpRequestInfo.Args["_p1"] = TakeNewCookie();
                    }
                    continue;
                }
                // Side effects bundled with the reply are applied to the player before any
                // callback sees the response, then removed from it.
                var extraResponses = response.QueryDbaseArray("extraResponse");
                if (extraResponses != null)
                {
                    for (int j = 0; j < extraResponses.Length; j++)
                    {
                        ExtraResponseMgr.Instance.ProcessExtraResponse(PlayerMgr.Instance.Player, extraResponses[j]);
                    }
                    PlayerMgr.Instance.Player.FlushDirtyObject();
                }
                response.Remove("extraResponse");
                // Timeout or network error takes the same retry path as the simulated disconnect,
                // with the reason passed to the client's Dispose.
                if (errType == ErrorCode.Timeout || errType == ErrorCode.NetException)
                {
                    Swift.LogManager.Instance.Debug("Command {0} has timeout.", requestInfo.Args);
                    if (errType == ErrorCode.NetException)
                    {
                        DestroyCurClient("NET_EXCEPTION");
                    }
                    else
                    {
                        DestroyCurClient("TIMEOUT");
                    }
                    var tmpRequestInfo = sendQueue.Peek();
                    if (tmpRequestInfo.RenewCookie)
                    {
                        tmpRequestInfo.Args["_p1"] = TakeNewCookie();
                    }
                    continue;
                }
                // Retry codes remove the request and hand the response to its callback, but skip
                // the hooks and player flush of the normal path. Nothing here sends the request
                // again.
                if (errType == ErrorCode.RetryLater || errType == ErrorCode.TryToRetry)
                {
                    sendQueue.Dequeue();
                    try
                    {
                        requestInfo.Callback(response);
                    }
                    catch (Exception ex)
                    {
                        Swift.LogManager.Instance.Exception(ex);
                    }
                    continue;
                }
                // Dequeued before the callback runs, so a callback that calls SendAsyn_Lock with
                // the same ReqID is not rejected by the head check.
                this.sendQueue.Dequeue();
                try
                {
                    if (requestInfo.Callback != null)
                        requestInfo.Callback(response);
                }
                catch (Exception e)
                {
                    LogManager.Instance.Exception(e);
                }
                // A callback may have disposed the session, so each later step re-checks Instance
                // and ends the loop once it is null.
                if (GameSession.Instance == null)
                {
                    // this session has been destroyed
                    sendRoutine = null;
                    break;
                }
                // Hooks registered for this request id run after the callback.
                MessageDispatcher.CallHook(requestInfo.ReqID);
                if (GameSession.Instance == null)
                {
                    // this session has been destroyed
                    sendRoutine = null;
                    break;
                }
                try
                {
                    PlayerMgr.Instance.Player.FlushDirtyObject();
                }
                catch (Exception e)
                {
                    LogManager.Instance.Exception(e);
                }
                if (GameSession.Instance == null)
                {
                    // this session has been destroyed
                    sendRoutine = null;
                    break;
                }
            }
            catch (Exception e)
            {
                LogHelper.LogError(string.Format("Exception:[Info]{0}\n[StackTrace]:{1}", e.Message, e.StackTrace));
                MsgBoxMgr.Instance.ShowOKMessage(string.Empty, LanguageMgr.Instance.GetText("GAMESESSION_483", "网络处理异常3"), null);
                break;
            }
        }
    }

    /// <summary>
    /// Only drops the client; reconnecting waits until the send loop next needs the connection.
    /// </summary>
    private void _OnConnectionLost()
    {
        DestroyCurClient(null);
    }

    static private void OnHandleSendAsynWaitEndEvt()
    {

    }

    private bool IsConnected()
    {
        return curRpcClient != null && curRpcClient.IsConnected;
    }

    /// <summary>
    /// Always true, so TryToConnect loops only while IsConnected is false and its "UN_REACH" branch
    /// is not taken.
    /// </summary>
    private bool IsReachable()
    {
        return true;
    }

    /// <summary>
    /// 尝试重连
    /// </summary>
    /// <param name="results"></param>
    protected IEnumerator TryToConnect(bool[] results)
    {
        // Loops until a relogin succeeds or is abandoned. Network errors and timeouts go round
        // again, while any other login refusal opens the login dialog and sets results[0].
        bool isReach = false;
        while (!(isReach = this.IsReachable()) || !this.IsConnected())
        {
            bool isDone = false;
            bool isCancel = true;
            try
            {
                results[1] = true;
                if (!isReach)
                {
                    DestroyCurClient("UN_REACH");
                }
                else
                {
                    DestroyCurClient(null);
                }
                // Example: after a drop the first pass finds 0, proceeds without asking and sets
                // the counter to 1. If that relogin times out, the next pass shows the OK/Cancel
                // box, and so does every pass until a success or cancel resets the counter.
                if (reconnectTimes == 0)
                {
                    isDone = true;
                    isCancel = false;
                    reconnectTimes++;
                }
                else
                {
                    MsgBoxMgr.Instance.ShowOKCancelMessage(string.Empty, LanguageMgr.Instance.GetText("GAMESESSION_545", "网络异常，是否重连？"), () =>
                    {
                        isDone = true;
                        isCancel = false;
                    }, () =>
                    {
                        isDone = true;
                        isCancel = true;
                    });
                }
            }
            catch (Exception e)
            {
                LogManager.Instance.Exception(e);
                MsgBoxMgr.Instance.ShowOKMessage(string.Empty, LanguageMgr.Instance.GetText("GAMESESSION_561", "处理网络重连异常1"), null);
                yield break;
            }

            // wait user response
            while (!isDone)
            {
                yield return 0;
            }

            // Cancel sets results[0], which stops the send loop, and resets the counter so that
            // the next attempt starts automatically again.
            if (isCancel)
            {
                MsgBoxMgr.Instance.ShowOKMessage(string.Empty, LanguageMgr.Instance.GetText("GAMESESSION_572", "网络异常断开，请检查网络状况"), null);
                results[0] = true;
                ResetReconnectTimes();
                yield break;
            }
            bool reLoginFinish = false;
            Dbase reloginArgs = null;
            MileTro.AsynReLoginRequest relogin = null;
            try
            {
                // Relogin reuses the credentials saved in LoginData; the success branch writes
                // back the values the relogin returns.
                var loginData = PlayerMgr.Instance.LoginData;
                var account = loginData.QueryString("account");
                var ticket = loginData.QueryString("ticket");
                var guid = loginData.QueryString("guid");
                var lsIp = loginData.QueryString("lsIp");
                var lsPort = loginData.QueryInt("lsPort");
                var custody = loginData.QueryBoolean("custody");
                if (onEvStartRelogin != null)
                {
                    onEvStartRelogin();
                }

                relogin = new MileTro.AsynReLoginRequest(account, ticket, lsIp, lsPort, guid,
                    delegate (MileTro.AsynReLoginRequest reLoginRequest, Dbase args)
                    {
                        reloginArgs = args;
                        reLoginFinish = true;
                        TalkingDataHelper.Instance.UserLogin(Player.Instance.PlayerID, PlayerMgr.Instance.Player.Profile.Name, 0);
                    });
                if (custody)
                {
                    relogin.Custody = true;
                }
                relogin.Start();
            }
            catch (Exception e)
            {
                LogManager.Instance.Exception(e);
                MsgBoxMgr.Instance.ShowOKMessage(string.Empty, LanguageMgr.Instance.GetText("GAMESESSION_614", "处理网络重连异常2"), null);
                yield break;
            }

            //wait for login done
            while (!reLoginFinish)
            {
                yield return 0;
            }
            try
            {
                if (onEvEndRelogin != null)
                {
                    onEvEndRelogin();
                }
                if (relogin.LoginResult == Login.ScsAccepted)
                {
                    this.ResetReconnectTimes();
                    curRpcClient = relogin.CurClient;
                    this.disposeDesc = null;
                    curRpcClient.OnConectionLost += new Action(_OnConnectionLost);
                    // The server's last processed cookie lets the processed checks compare it
                    // against what was sent before the drop.
                    lastServerProcessCmdCookie = reloginArgs.QueryInt("lastCookie");

                    var loginData = PlayerMgr.Instance.LoginData;
                    loginData.Set("account", relogin.Account);
                    loginData.Set("ticket", relogin.Ticket);
                    loginData.Set("lsIp", relogin.LSIp);
                    loginData.Set("lsPort", relogin.LSPort);
                    loginData.Set("guid", relogin.Guid);
                    loginData.Set("custody", relogin.Custody);
                    // Opens the window in which the processed checks may be called without logging
                    // an error.
                    allowCheckCommandHasProcessed = true;
                    if (onEvEndReloginSucc != null)
                    {
                        onEvEndReloginSucc();
                    }
                    allowCheckCommandHasProcessed = false;

                    break;
                }
                else if (relogin.CurErrType != ErrorCode.NetException && relogin.CurErrType != ErrorCode.Timeout)
                {
                    MsgBoxMgr.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("GAMESESSION_669", "重连失败:") + relogin.CurErrDesc);
                    DlgMgr.Instance.ShowDlg("DlgLogin", DlgGroup.Middle, null);
                    results[0] = true;
                    yield break;
                }
            }
            catch (Exception e)
            {
                LogManager.Instance.Exception(e);
                MsgBoxMgr.Instance.ShowOKMessage(string.Empty, LanguageMgr.Instance.GetText("GAMESESSION_678", "处理网络重连异常3"), null);
                yield break;
            }
        }
    }

    private void ResetReconnectTimes()
    {
        reconnectTimes = 0;
    }

    /// <summary>
    /// Automatic reconnect attempts since the last reset. Only 0 lets TryToConnect skip the
    /// confirmation box.
    /// </summary>
    private int reconnectTimes = 0;
}
