/*
 * Re-establishes a session for an account that already holds a ticket and guid. It follows the
 * same login server then game server route as a fresh login, using message 1001 with the ticket
 * and then message 1003 with the guid. One real-time timer started in `Start` bounds the whole
 * attempt and fails it if it is still processing after 10 seconds. After the game server accepts,
 * the request still waits for a server-pushed message 1009, and only that completes it, passing
 * the message's arguments to the callback. Each asynchronous callback checks `CurState` and
 * `LoginResult`, so late replies after a failure or timeout are ignored.
 */
using ProjectS.Game;
using Swift;
using Swift.Lib;
using Swift.Server;
using System;
using UnityEngine;

namespace MileTro
{
	public class AsynReLoginRequest
	{
		/// <summary>
		/// `args` is null on failure and is the payload of message 1009 on success.
		/// </summary>
		public delegate void EndAsynReLoginRequest(AsynReLoginRequest request, Dbase args);

		/// <summary>
		/// Id returned by `Global.SetRealTimer`. Both end methods pass it by ref to
		/// `DeleteRealTimer` so the timeout cannot fire afterwards.
		/// </summary>
		private int reLoginTimerId;

		/// <summary>
		/// Given in seconds. It is used for the overall timer and the game server request (10000
		/// ms), while the login server request uses its own 4000 ms.
		/// </summary>
		private const int ReLoginTimeDelay = 10;

		public const int PROCESSING = 1;

		public const int FAILED = 2;

		public const int SUCCESSFULLY = 3;

		public const int WAIT_STARTUP = 0;

		public const int WAIT_CONNECT_LS = 1;

		public const int WAIT_LOGIN_LS_RESULT = 2;

		public const int WAIT_CONNECT_GS = 3;

		public const int WAIT_LOGIN_GS_RESULT = 4;

		/// <summary>
		/// Reached after the game server accepts. The request stays `PROCESSING` until message 1009
		/// arrives.
		/// </summary>
		public const int WAIT_SYNC_DATA_SUCCESS = 5;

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

		public int CurState
		{
			get;
			private set;
		}

		/// <summary>
		/// Set by the caller before `Start`. It adds `custody` to the login server request only
		/// when true, and is always sent to the game server as a bool.
		/// </summary>
		public bool Custody
		{
			get;
			set;
		}

		public RpcClient CurClient
		{
			get;
			private set;
		}

		private EndAsynReLoginRequest Callback
		{
			get;
			set;
		}

		/// <summary>
		/// The 1009 handler is registered at construction, before any connection exists. It ignores
		/// messages until the state reaches `WAIT_SYNC_DATA_SUCCESS`. `LoginResult` stays at its
		/// default 0 until `Start` sets it to `PROCESSING`.
		/// </summary>
		public AsynReLoginRequest(string account, string ticket, string lsIp, int lsPort, string guid, EndAsynReLoginRequest callback)
		{
			CurState = WAIT_STARTUP;
			Account = account;
			LSIp = lsIp;
			LSPort = lsPort;
			Ticket = ticket;
			Guid = guid;
			Callback = callback;
			MessageDispatcher.RegisterCallback(1009, OnSyncDataSuccess);
		}

		/// <summary>
		/// Reachable only after `Start` has created `CurClient`. It stops the timer and disposes
		/// the client, so `FAILED` makes pending callbacks and the 1009 handler return early. It
		/// then shows the error as a tip message, logs it and calls back with null args.
		/// </summary>
		private void EndRequestWhenFail(int errType, string errDesc)
		{
			MessageDispatcher.UnregisterCallback(1009, OnSyncDataSuccess);
			Global.DeleteRealTimer(ref reLoginTimerId);
			CurClient.OnConectionLost -= _OnConnectionLost;
			CurClient.Dispose();
			LoginResult = FAILED;
			CurErrType = errType;
			CurErrDesc = errDesc;
			Swift.SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage("重连失败," + errDesc);
			LogManager.Instance.Info("重连失败,{0}", errDesc);

			if (Callback != null)
			{
				Callback(this, null);
			}
		}

		/// <summary>
		/// Stops the timer and detaches the loss handler but keeps the client open for the caller.
		/// `CurErrType` is reset to `SUCCESS`.
		/// </summary>
		private void EndRequestWhenSucc(Dbase args)
		{
			MessageDispatcher.UnregisterCallback(1009, OnSyncDataSuccess);
			Global.DeleteRealTimer(ref reLoginTimerId);
			CurClient.OnConectionLost -= _OnConnectionLost;
			LoginResult = SUCCESSFULLY;
			CurErrType = ErrType.SUCCESS;
			CurErrDesc = string.Empty;
			if (Callback != null)
			{
				Callback(this, args);
			}
		}

		/// <summary>
		/// The `WAIT_STARTUP` guard turns any second call into a no-op once the state has advanced.
		/// </summary>
		public void Start()
		{
			if (CurState != WAIT_STARTUP)
			{
				return;
			}
			// The timer covers every stage, including the wait for message 1009. When it fires it
			// only fails the request if the result is still `PROCESSING`.
			reLoginTimerId = Global.SetRealTimer("ReloginTimer", ReLoginTimeDelay * 1000, delegate (object state)
			{
				if (LoginResult == PROCESSING)
				{
					EndRequestWhenFail(ErrorCode.Timeout, "重连超时");
				}
			});
			CurClient = new RpcClient();
			CurClient.OnConectionLost += _OnConnectionLost;
			CurState = WAIT_CONNECT_LS;
			LoginResult = PROCESSING;
			LogManager.Instance.Debug("start reconnect login server {0}:{1}", LSIp, LSPort);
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
					TryToReconnectLS();
				}
				else
				{
					EndRequestWhenFail(ErrorCode.NetException, "无法连接到服务器，请检查网络状况");
				}
			});
		}

		/// <summary>
		/// Sends message 1001 with the stored account and ticket and a fixed channel of "test". Its
		/// 4000 ms reply timeout is shorter than the 10 s overall timer.
		/// </summary>
		private void TryToReconnectLS()
		{
			Dbase dbase = new Dbase();
			dbase.Add("account", Account);
			dbase.Add("channel", "test");
			dbase.Add("tkt", Ticket);
			dbase.Add("deviceId", SystemInfo.deviceUniqueIdentifier);
			if (Custody)
			{
				dbase.Add("custody", true);
			}
			dbase.Add("Ver", GlobalConst.Ver);

			dbase.Add("ltoken", Player.Instance.LTToken);

			CurState = WAIT_LOGIN_LS_RESULT;
			LogManager.Instance.Debug("start relogin login server");
			NetworkBehaviour.Instance.SendAsyn(CurClient, 1001, dbase, ReplyReconnectLS, 4000);
		}

		private void ReplyReconnectLS(Dbase response)
		{
			if (CurState != WAIT_LOGIN_LS_RESULT)
			{
				return;
			}
			if (LoginResult != PROCESSING)
			{
				return;
			}
			// A non-success `errType` fails the request with the server's description. No response
			// object is kept here, unlike the fresh login.
			int errType = response.QueryInt("errType");
			if (errType != ErrType.SUCCESS)
			{
				string errDesc = response.QueryString("errDesc");
				EndRequestWhenFail(errType, errDesc);
				return;
			}
			Account = response.QueryString("account");
			string ip = response.QueryString("ip");
			int port = response.QueryInt("port");
			string logincookie = response.QueryString("logincookie");
			string seed = response.QueryString("seed");
			Ticket = response.QueryString("tkt");
			Dbase wallow = response.QueryDbase("wlw");
			LogManager.Instance.Debug("disconnect login server");
			// The loss handler is detached before disposing, so closing the login link is not
			// treated as a network failure. A fresh client takes over for the game server.
			CurClient.OnConectionLost -= _OnConnectionLost;
			CurClient.Dispose();
			CurClient = new RpcClient();
			CurClient.OnConectionLost += _OnConnectionLost;
			CurState = WAIT_CONNECT_GS;
			LogManager.Instance.Debug("start reconnect game server {0}:{1}", ip, port);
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
					// Raises the maximum accepted incoming packet length to 16384 on the game
					// server link, as in the fresh login.
					CurClient.SetMaxRecvPktLen(16384);
					TryToAuthReconnect(logincookie, seed, wallow);
				}
				else
				{
					EndRequestWhenFail(ErrorCode.NetException, "无法连接到服务器，请检查网络状况");
				}
			});
		}

		/// <summary>
		/// Sends message 1003, which differs from the fresh login mainly by carrying the guid and
		/// custody flag instead of a nickname.
		/// </summary>
		private void TryToAuthReconnect(string logincookie, string seed, Dbase Dbwallow = null)
		{
			Dbase dbase = new Dbase();
			dbase.Add("distId", Global.DistId);
			dbase.Add("logincookie", logincookie);
			dbase.Add("seed", seed);
			dbase.Add("account", Account);
			dbase.Add("guid", Guid);
			dbase.Add("channel", "test");
			dbase.Add("OS", SystemInfo.operatingSystem);
			dbase.Add("DevModel", SystemInfo.deviceModel);
			dbase.Add("deviceId", SystemInfo.deviceUniqueIdentifier);
			dbase.Add("custody", Custody);
			dbase.Add("client", Game.Statistics.MibelorSDKHelper.GetSDKInfo());
			dbase.Add("wlw", Dbwallow);
			CurState = WAIT_LOGIN_GS_RESULT;
			LogManager.Instance.Debug("start relogin game server");
			NetworkBehaviour.Instance.SendAsyn(CurClient, 1003, dbase, ReplyReconnectGs, ReLoginTimeDelay * 1000);
		}

		/// <summary>
		/// Success here does not end the request. It sets server time from `serTime` and
		/// `timeZone`, rebuilds the player data, stores the guid and moves to
		/// `WAIT_SYNC_DATA_SUCCESS`. A lost connection or the timer can still fail it after this
		/// point.
		/// </summary>
		private void ReplyReconnectGs(Dbase response)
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
				EndRequestWhenFail(errType, errDesc);
				return;
			}
			CommonLayer.SetServerTimeInfo(response.QueryLong("serTime"), response.QueryLong("timeZone"));
			PlayerMgr.Instance.ReBuildPlayerData(response);
			Guid = response.QueryString("guid");
			CurState = WAIT_SYNC_DATA_SUCCESS;
		}

		private void _OnConnectionLost()
		{
			EndRequestWhenFail(ErrorCode.NetException, "网络异常断开，请检查网络状况");
		}

		/// <summary>
		/// Completes the request only while waiting for sync and still processing. A 1009 message
		/// that arrives earlier, or after a failure, is dropped.
		/// </summary>
		private void OnSyncDataSuccess(ushort msgId, Dbase args)
		{
			if (CurState != WAIT_SYNC_DATA_SUCCESS)
			{
				return;
			}
			if (LoginResult != PROCESSING)
			{
				return;
			}
			EndRequestWhenSucc(args);
		}
	}
}
