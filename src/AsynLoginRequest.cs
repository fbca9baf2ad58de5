/*
 * Runs a fresh login as a chain of asynchronous steps. It connects to the login server and sends
 * message 1000. From the reply it takes the game server address, login cookie, seed and ticket,
 * drops the login connection and connects to the game server. It then sends message 1002 and
 * builds the player data from that reply. `CurState` records the step being waited on and
 * `LoginResult` records the outcome, and every asynchronous reply checks both, so a reply that
 * arrives after a failure or a step change is ignored. Callers construct the request, call
 * `Start`, and read the outcome in the callback.
 */
using ProjectS;
using ProjectS.Game;
using Swift;
using Swift.Lib;
using Swift.Server;
using System;
using UnityEngine;

public class AsynLoginRequest
{
	/// <summary>
	/// The callback gets the request itself, so the caller reads `LoginResult`, `CurErrType`,
	/// `CurErrDesc`, `CurErrResponse` and `CurClient` from it.
	/// </summary>
	public delegate void EndAsynLoginRequest(AsynLoginRequest request);

	private int loginTimerId;

	/// <summary>
	/// Given in seconds and multiplied by 1000 for the `SendAsyn` timeouts, so both requests wait
	/// 10000 ms.
	/// </summary>
	private const int LoginTimeDelay = 10;

	/// <summary>
	/// Values of `LoginResult`. They overlap numerically with the `CurState` values below, but the
	/// two are held in separate properties and never compared with each other.
	/// </summary>
	public const int PROCESSING = 1;

	public const int FAILED = 2;

	public const int SUCC = 3;

	public const int WAIT_STARTUP = 0;

	public const int WAIT_CONNECT_LS = 1;

	public const int WAIT_LOAD_ROLE_RESULT = 2;

	public const int WAIT_LOGIN_LS_RESULT = 3;

	public const int WAIT_CONNECT_GS = 4;

	public const int WAIT_LOGIN_GS_RESULT = 5;

	public const int WAIT_CREATE_PLAYER = 6;

	public const int WAIT_CHOOSE_PLAYER = 7;

	public static Action onLoginAsynEvent = null;

	/// <summary>
	/// Static, so it is shared by every request. It fires after the instance callback, on failure
	/// and on success alike.
	/// </summary>
	public static Action onEndLoginEvent;

	public string Account
	{
		get;
		private set;
	}

	public string LSIp
	{
		get;
		private set;
	}

	public int LSPort
	{
		get;
		private set;
	}

	public string NickName
	{
		get;
		private set;
	}

	public string Ticket
	{
		get;
		private set;
	}

	public string Guid
	{
		get;
		private set;
	}

	public int LoginResult
	{
		get;
		private set;
	}

	public int CurErrType
	{
		get;
		private set;
	}

	public string CurErrDesc
	{
		get;
		private set;
	}

	public Dbase CurErrResponse
	{
		get;
		private set;
	}

	public int CurState
	{
		get;
		private set;
	}

	private EndAsynLoginRequest Callback
	{
		get;
		set;
	}

	public RpcClient CurClient
	{
		get;
		private set;
	}

	/// <summary>
	/// Only stores the inputs and marks the request as processing. No connection is made until
	/// `Start`.
	/// </summary>
	public AsynLoginRequest(string account, string lsIp, int lsPort, string nickname, EndAsynLoginRequest callback)
	{
		Account = account;
		LSIp = lsIp;
		LSPort = lsPort;
		NickName = nickname;
		CurState = WAIT_STARTUP;
		LoginResult = PROCESSING;
		Callback = callback;
	}

	/// <summary>
	/// Ends the request with an error. The connection-lost handler is detached before the client is
	/// disposed, so that client can no longer reach `_OnConnectionLost`. Setting `FAILED` makes any
	/// still-pending connect or reply callback return at its `LoginResult` check. `Callback` is
	/// cleared after it runs, so a later end call does not invoke it again.
	/// </summary>
	private void EndRequestWhenFail(int errType, string errDesc, Dbase response)
	{
		MessageDispatcher.UnregisterCallback(NetStatus.AccountOwnerReconnect, OnBeKicked);

		if (CurClient != null)
		{
			CurClient.OnConectionLost -= _OnConnectionLost;
			CurClient.Dispose();
			CurClient = null;
		}

		LoginResult = FAILED;
		CurErrType = errType;
		CurErrDesc = errDesc;
		CurErrResponse = response;

		LogManager.Instance.Debug(errDesc);
		if (Callback != null)
		{
			Callback(this);
			Callback = null;
		}
		if (onEndLoginEvent != null)
			onEndLoginEvent();
	}

	/// <summary>
	/// The game server client is kept open for the caller to use through `CurClient`. Only the loss
	/// handler is detached, so a later disconnect no longer fails this finished request.
	/// </summary>
	private void EndRequestWhenSucc()
	{
		MessageDispatcher.UnregisterCallback(NetStatus.AccountOwnerReconnect, OnBeKicked);

		CurClient.OnConectionLost -= _OnConnectionLost;
		LoginResult = SUCC;
		CurErrDesc = string.Empty;
		CurErrResponse = null;

		if (Callback != null)
		{
			Callback(this);
			Callback = null;
		}
		if (onEndLoginEvent != null)
			onEndLoginEvent();
	}

	/// <summary>
	/// The kick message handler is registered here and removed by both end methods. `CurState` is
	/// set before `TryToConnect`, so the connect callback's guard matches.
	/// </summary>
	public void Start()
	{
		CurClient = new RpcClient();
		CurClient.OnConectionLost += _OnConnectionLost;
		MessageDispatcher.RegisterCallback(NetStatus.AccountOwnerReconnect, OnBeKicked);
		CurState = WAIT_CONNECT_LS;
		CurClient.TryToConnect(LSIp, LSPort, delegate(bool succ, RpcConnection conn, string errDesc)
		{
			if (CurState != WAIT_CONNECT_LS)
			{
				return;
			}
			if (LoginResult != PROCESSING)
			{
				return;
			}
			if (succ)
			{
				TryToLoginLS();
			}
			else
			{
				EndRequestWhenFail(ErrorCode.NetException, "Login Fail", null);
			}
		});
	}

	/// <summary>
	/// Sends message 1000 with the account, device details, version and the player's token.
	/// `CurState` moves to `WAIT_LOGIN_LS_RESULT` before sending so that `ReplyLoginLS` accepts the
	/// answer.
	/// </summary>
	private void TryToLoginLS()
	{
		LogHelper.Log("begin TryToLoginLS");
		Dbase dbase = new Dbase();
		dbase.Add("account", Account);
		dbase.Add("channel", Global.Chanel);
		dbase.Add("deviceId", SystemInfo.deviceUniqueIdentifier);
		dbase.Add("OS", SystemInfo.operatingSystem);
		dbase.Add("DevModel", SystemInfo.deviceModel);
		dbase.Add("Ver", GlobalConst.Ver);
		dbase.Add("ltoken", Player.Instance.LTToken);
		dbase.Add("client", Game.Statistics.MibelorSDKHelper.GetSDKInfo());

		CurState = WAIT_LOGIN_LS_RESULT;

		LogManager.Instance.Debug("start login loginserver...");
		NetworkBehaviour.Instance.SendAsyn(this.CurClient, 1000, dbase, ReplyLoginLS, LoginTimeDelay * 1000);

	}


	private void ReplyLoginLS(Dbase response)
	{
		if (CurState != WAIT_LOGIN_LS_RESULT)
		{
			return;
		}
		if (LoginResult != PROCESSING)
		{
			return;
		}
		// Any `errType` other than `SUCCESS` ends the request. The whole response is kept as
		// `CurErrResponse` for the caller.
		int errType = response.QueryInt("errType");
		if (errType != ErrType.SUCCESS)
		{
			string errDesc = response.QueryString("errDesc");
			EndRequestWhenFail(errType, errDesc, response);
			return;
		}
		// The account is overwritten with the value the server returns.
		Account = response.QueryString("account");
		string ip = response.QueryString("ip");
		int port = response.QueryInt("port");
		string logincookie = response.QueryString("logincookie");
		string seed = response.QueryString("seed");
		Ticket = response.QueryString("tkt");
		Dbase wallow = response.QueryDbase("wlw");
		LogManager.Instance.Debug("disconnect login server");
		// The loss handler is detached before disposing, so closing the login server link is not
		// reported as a lost connection. A new client with the handler attached is then used for
		// the game server.
		CurClient.OnConectionLost -= _OnConnectionLost;
		CurClient.Dispose();
		CurClient = new RpcClient();
		CurClient.OnConectionLost += _OnConnectionLost;
		CurState = WAIT_CONNECT_GS;
		LogManager.Instance.Debug("start connect game server {0}:{1}", new object[2]
		{
			ip,
			port
		});

		// The cookie, seed and `wlw` data are captured by this closure and passed on once the game
		// server connection succeeds.
		CurClient.TryToConnect(ip, port, delegate(bool succ, RpcConnection conn, string errDesc)
		{
			if (CurState != WAIT_CONNECT_GS)
			{
				return;
			}
			if (LoginResult != PROCESSING)
			{
				return;
			}
			if (succ)
			{
				// Raises the maximum accepted incoming packet length to 16384 on the game server
				// link.
				CurClient.SetMaxRecvPktLen(16384);
				TryToAuthLogin(logincookie, seed, wallow);
			}
			else
			{
				EndRequestWhenFail(ErrorCode.NetException, "连接GS失败", null);
			}
		});
	}

	/// <summary>
	/// Sends message 1002. The cookie and seed come from the login server reply, and `wlw` is sent
	/// back exactly as it was received.
	/// </summary>
	private void TryToAuthLogin(string logincookie, string seed, Dbase Dbwallow = null)
	{
		Dbase dbase = new Dbase();
		dbase.Add("distId", Global.DistId);
		dbase.Add("logincookie", logincookie);
		dbase.Add("seed", seed);
		dbase.Add("account", Account);
		dbase.Add("channel", Global.Chanel);
		dbase.Add("OS", SystemInfo.operatingSystem);
		dbase.Add("DevModel", SystemInfo.deviceModel);
		dbase.Add("deviceId", SystemInfo.deviceUniqueIdentifier);
		dbase.Add("name", NickName);
		dbase.Add("client", Game.Statistics.MibelorSDKHelper.GetSDKInfo());
		dbase.Add("wlw", Dbwallow);
		CurState = WAIT_LOGIN_GS_RESULT;
		LogManager.Instance.Debug("start login game server {0}:{1}", new object[0]);
		NetworkBehaviour.Instance.SendAsyn(CurClient, 1002, dbase, ReplyLoginGs, LoginTimeDelay * 1000);
	}

	/// <summary>
	/// On success, sets the server time from `timeZone`, creates the player data from the response
	/// and stores the guid before ending the request as successful.
	/// </summary>
	private void ReplyLoginGs(Dbase response)
	{
		if (CurState != WAIT_LOGIN_GS_RESULT)
		{
			return;
		}
		if (LoginResult != PROCESSING)
		{
			return;
		}
		int errType = response.QueryInt("errType");
		if (errType != ErrType.SUCCESS)
		{
			string errDesc = response.QueryString("errDesc");
			EndRequestWhenFail(errType, errDesc, response);
			return;
		}

		long timeZone = response.QueryLong("timeZone");
		GameTime.Instance.SetServerTime(timeZone.ToString());

		PlayerMgr.Instance.CreatePlayerData(response);
		Guid = response.QueryString("guid");
		EndRequestWhenSucc();
	}

	/// <summary>
	/// A lost connection at any step before success fails the request with `NetException`.
	/// </summary>
	private void _OnConnectionLost()
	{
		EndRequestWhenFail(ErrorCode.NetException, "连接丢失", null);
	}

	/// <summary>
	/// Registered only for the lifetime of a request. It just logs and does not end the request.
	/// </summary>
	private void OnBeKicked(ushort msgId, Dbase args)
	{
		LogManager.Instance.Info("登陆失败");
	}


}
