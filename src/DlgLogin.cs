/*
 * Drives the login screen from name entry to the main UI. On first run it fills the name box with
 * a random line from a name config file. After a login the name is kept in PlayerPrefs, and later
 * runs show it locked. Pressing login calls the LT SDK, then sends an AsynLoginRequest to the game
 * server, then opens the main dialogs. The login button stays locked while either step is pending.
 * A test button runs a fixed battle and shows its report.
 */
using Swift;
using Game.Statistics;
using Swift.Lib;
using MileTro;
using ProjectS.Game;
using DraroTia.Business;
using DraroTia.Battle;
using System.Collections.Generic;
using System;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class DlgLogin : MonoBehaviour
{
    public Button btnLogin;
    public InputField ipfMyID;
    public InputField ipfTempID;
    public Button btnTest;
    BattleDlg battleDlg;

    public Button btnGiveName;
    public InputField ipfMyName;    //玩家输入的姓名; 

    public Button btnAgeTip;    //年龄提示;

    public GameObject goLoginTip;

    /// <summary>
    /// PlayerPrefs key for the saved name; if it is missing or empty, Start treats the run as a
    /// first login.
    /// </summary>
    const string namekey = "username";

    void Start ()
    {
        btnLogin.onClick.AddListener(BtnLoginClick);
        btnGiveName.onClick.AddListener(OnBtnGiveNameClick);
        btnTest.onClick.AddListener(OnTest);
        //  服用年龄说明规则的按钮;
        btnAgeTip.onClick.AddListener(OnAgeTip);

        DlgMgr.Instance.SetTextInChildren(gameObject);


        string myname = PlayerPrefs.GetString(namekey);
        //编辑用户名的窗体，在游戏运行第一次显示，其他时间不显示;
        firstLogin = !PlayerPrefs.HasKey(namekey);

        // A key that exists but holds an empty string still counts as a first login.
        if (!firstLogin)
        {
            firstLogin = string.IsNullOrEmpty(myname);
        }
        // The give-name button shows only on a first login; otherwise the saved name is shown and
        // the field is disabled.
        btnGiveName.gameObject.SetActive(firstLogin);
        if (!firstLogin)
        {
            ipfMyName.text = myname;
            ipfMyName.enabled = false;
        }else
        {
            OnBtnGiveNameClick();
        }
        
    }

    //  响应起名字的点击;
    public void OnBtnGiveNameClick()
    {
        var bytes = ResourceMgr.Instance.ReadBytes("Configs/name.txt");
        if (bytes == null)
        {
            return;
        }
        string strnames = Encoding.UTF8.GetString(bytes);
        // Splitting on both '\r' and '\n' with RemoveEmptyEntries means CRLF files give no blank
        // names. Random.Range with ints excludes the top value, so with 3 names the index is 0, 1
        // or 2.
        string[] names = strnames.Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
        int count = names.Length;
        int nIndex = Random.Range(0, count);
        ipfMyName.text = names[nIndex];
    }


    //LT接入;
    private void LTLogin()
    {
        MibelorSDKHelper.Login(LTLoginCallBack);
    }

    /// <summary>
    /// The SDK returns JSON. If status is missing or not a number, TryParse leaves 0 and the
    /// failure branch runs. Only status 1 stores userId and token and moves on to the game server.
    /// </summary>
    void LTLoginCallBack(string data)
    {
        try
        {
            LogHelper.Log("LTLoginCallBack:" + data);
            Dbase dbData = new Dbase();
            dbData.ImportJson(data);
            int status = 0;
            int.TryParse(dbData.QueryString("status"), out status);
            if (status == 1)
            {
                SingleInstance<Player>.Instance.PlayerID = dbData.QueryString("userId");
                SingleInstance<Player>.Instance.LTToken =dbData.QueryString("token");
                LoginToGameServer();
            }
            else
            {
                SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage("登录失败");
                UnlockDlg();
            }
        }
        catch
        {
            UnlockDlg();
        }
    }

    private void BtnLoginClick()
    {
        if (string.IsNullOrEmpty(ipfMyName.text))
        {
            SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("DLGLOGIN_96", "先取个名字吧"));
            return;
        }
        // The button is locked before the SDK call so it cannot be pressed twice; it is unlocked
        // here only if the call throws at once.
        LockDlg();
        try
        {
            LTLogin();
        }
        catch
        {
            UnlockDlg();
        }
        
    }

    private void LoginToGameServer()
    {
        try
        {
            LogHelper.Log("LoginToGameServer");
            // A non-empty temp ID replaces the player ID set by the SDK.
            if (!string.IsNullOrEmpty(ipfTempID.text))
            {
                SingleInstance<Player>.Instance.PlayerID = ipfTempID.text;
            }
            // The request is kept in loginReq so its callback can tell whether it is still the
            // current request.
            loginReq = new AsynLoginRequest(SingleInstance<Player>.Instance.PlayerID,
                Global.LoginIp,
                Global.LoginPort, ipfMyName.text,
                (AsynLoginRequest req) =>
                {
                    OnEndAsynLoginRequest(req);
                });
            loginReq.Start();
        }
        catch
        {
            UnlockDlg();
        }
    }

    AsynLoginRequest loginReq;
    
    void OnEndAsynLoginRequest(AsynLoginRequest req)
    {
        // The button is unlocked on every outcome, even when the reply belongs to an older request
        // and is ignored below.
        UnlockDlg();
        LogHelper.Log("OnEndAsynLoginRequest");
        if (loginReq != req)
        {
            return;
        }
        int loginResult = loginReq.LoginResult;
        if (loginResult == AsynLoginRequest.FAILED)
        {
            // Clearing loginReq means any late callback for this request fails the identity check.
            loginReq = null;
            SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(req.CurErrDesc);
        }
        else
        {
            // 保存连接--->LS的连接信息;
            Dbase loginData = PlayerMgr.Instance.LoginData;
            // The account, ticket and connection details from the login request are copied into
            // PlayerMgr.LoginData.
            loginData.Set("account", loginReq.Account);
            loginData.Set("ticket", loginReq.Ticket);
            loginData.Set("guid", loginReq.Guid);
            loginData.Set("lsIp", loginReq.LSIp);
            loginData.Set("lsPort", loginReq.LSPort);

            GameSession session = new GameSession(req.CurClient);

            // The name is saved before the dialog is hidden and the other managers start.
            DealNameAfterLogin();

            gameObject.SetActive(false);
            SingleInstance<TalkingDataHelper>.Instance.UserLogin(SingleInstance<Player>.Instance.PlayerID,
                PlayerMgr.Instance.Player.Profile.Name, 0);
            //骑线初始化
            FuncActivateMgr.Instance.Init();
            SystemUnlockMgr.Instance.Init();
            RedPointMgr.Instance.Init();
            DlgMgr.Instance.ShowDlg("MainDlg", DlgGroup.Normal);
            // InitialDlg opens above the main dialog whenever GetChoicePro is not -1.
            if (PlayerMgr.Instance.Player.GrowProfile.GetChoicePro() != -1)
            {
                DlgMgr.Instance.ShowDlg("InitialDlg", DlgGroup.Top);
            }
            bool isNew = bnCommonHelper.IsNewPlayer(PlayerMgr.Instance.Player);
            if (isNew)
            {
                MibelorSDKHelper.Register();
                LogHelper.Log(LanguageMgr.Instance.GetText("DLGLOGIN_148", "新用户注册！"));
                // For new players whose Profile.num divides by 5 (for example 10), Pay is also
                // called after Register.
                if (PlayerMgr.Instance.Player.Profile.num % 5 == 0)
                {
                    MibelorSDKHelper.Pay();
                    LogHelper.Log(LanguageMgr.Instance.GetText("DLGLOGIN_153", "模拟付费！"));
                }
            }
            ChatMgr.Instance.Init();//聊天模块
        }
    }
    /// <summary>
    /// Start overwrites this value before any login can finish.
    /// </summary>
    bool firstLogin = true;//第一次加载;
    //第一次成功登录之后，保留玩家的名字，所以有此函数;
    void DealNameAfterLogin()
    {
        // The server profile name is preferred over the typed text; if reading it throws, the
        // error is logged and the typed name is saved.
        if (firstLogin)
        {
            string name = ipfMyName.text;
            try
            {
                if (PlayerMgr.Instance.Player != null)
                {
                    name = PlayerMgr.Instance.Player.Profile.Name;
                }
            }
            catch (Exception e)
            {
                LogHelper.Log(e.Message);
            }
            PlayerPrefs.SetString(namekey, name);
        }
    }

    void OnBtnUserCenter()
    {
        // Opens the SDK user center.
        MibelorSDKHelper.UserCenter();
    }

    private void OnTest()
    {
        List<string> onTeam = new List<string>
        {
            "1111", "1411", "1711",
        };
        List<string> eneTeam = new List<string>
        {
            "1211", "1511", "1811",
        };
        // Two fixed three-member teams fight a battle that runs to the end here. Its report is
        // also written as text into ipfMyID.
        Battle battle = BattleMgr.NewBattle(PlayerMgr.Instance.Player, eneTeam, onTeam, true, true);
        battle.RunBattle();
        Dbase dbase = battle.report.GetData();
        
        ipfMyID.text = dbase.ToString();

        // The first call creates BattleDlg and caches its component; later calls reactivate that
        // cached dialog.
        if (battleDlg == null)
        {
            GameObject go = DlgMgr.Instance.ShowDlg("BattleDlg", DlgGroup.Middle);
            battleDlg = go.GetComponent<BattleDlg>();
        }
        battleDlg.gameObject.SetActive(true);
        battleDlg.SetData(dbase);
    }

    private void OnAgeTip()
    {
        GameObject go = DlgMgr.Instance.ShowDlg("RuleDlg", DlgGroup.Middle);
        var script = go.GetComponent<RuleDlg>();
        // Opens the rule dialog on the age notice.
        script.SetData(RuleType.AgeTip);
    }

    private void LockDlg()
    {
        // LockDlg and UnlockDlg set the button's label, interactable flag and text color as a
        // pair, so the two should always be changed together.
        btnLogin.GetComponentInChildren<Text>().text = LanguageMgr.Instance.GetText("todo", "登录中");
        btnLogin.interactable = false;
        DlgHelper.ChangeColor(btnLogin.GetComponentInChildren<Text>(), "FFFFFF");
    }
    private void UnlockDlg()
    {
        btnLogin.GetComponentInChildren<Text>().text = LanguageMgr.Instance.GetText("todo", "开始");
        btnLogin.interactable = true;
        DlgHelper.ChangeColor(btnLogin.GetComponentInChildren<Text>(), "FFF773");
    }
}
