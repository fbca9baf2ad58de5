/*
 * Bootstraps the client. Awake stores the static Instance, keeps the screen awake, routes Unity
 * log messages to LogHelper and a file appender, starts the TalkingData session and initializes
 * the managers in a fixed order. Start initializes the SDK and only logs a failure. Update pumps
 * the global timers, the main looper and any OnFrame handlers once per frame.
 */
using UnityEngine;
using Swift;
using Swift.Lib;

public class StartUp : MonoBehaviour
{
    public static StartUp Instance = null;
    public bool IsStart { get; private set; }

    public static System.Action OnFrame;

    private void Awake()
    {
        Instance = this;
        IsStart = false;
        LogHelper.Log("-1");
        // -1 is Unity's SleepTimeout.NeverSleep, so the device screen does not dim while the game
        // runs.
        Screen.sleepTimeout = -1;

        Application.logMessageReceived += LogHelper.LogFromUnity;

        LogManager.Instance.BindAppend(new LogAppend_ToFile());

        LogHelper.Log("0");

        Game.Statistics.TalkingDataHelper.Instance.StartGame();

        InitMngrs();
    }


    void Start() {
        try {
            MibelorSdk.Instance.Init();
        }
        catch (System.Exception e)
        {
            LogHelper.Log(e.Message);
        }
    }

    void Update()
    {
        Global.ScheduleTimer();
        MainLooper.Instance.Scan();
        // The null check is needed because OnFrame has no handlers until some code adds one.
        if (OnFrame!=null)
        {
            OnFrame();
        }
    }

    void OnApplicationQuit()
    {
        Game.Statistics.TalkingDataHelper.Instance.EndGame();
    }

    /// <summary>
    /// Resources and constants load before the config manager, and scripts and messaging start
    /// after it. If any step throws, IsStart stays false.
    /// </summary>
    private void InitMngrs()
    {
        //Init 各个子模块单例
        MileTro.ResourceLoadMgr.Instance.Init();
        MileTro.ResourceMgr.Instance.InitApk();
        GlobalConst.LoadConstDb();

        LogHelper.Log("1");
        Game.Config.ConfigMgr.Instance = new Game.Config.ConfigMgr();
        Game.Config.ConfigMgr.Instance.Init();
        LogHelper.Log("1.5");

        ScriptMgr.Instance.Init();
        LogHelper.Log("2");

        Net_Message.MsgManager.Instance.Start(ProjectS.Game.Player.Instance.PlayerID);
        LogHelper.Log("3");

        IsStart = true;

    }
}
