/*
 * Tracks one current state per module and lets code listen for a (module, state) pair turning on
 * or off. SetState first tells the old state's listeners false, then stores the new state, then
 * tells the new state's listeners true. The constants here name the main screen module and its
 * market tab.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// 界面模块
/// </summary>
public enum DlgModule
{
    LittleMapDlg = 0,   // 主界面（页签 4 是地图）
}

/// <summary>
/// 界面名
/// </summary>
public static class DlgName
{
    // 市集页签所在的模块：主界面
    public const int ShopDlg = 0;
    // 主界面预制件，红点按它检查页签按钮
    public const string MapContainerDlg = "MainDlg";
}

/// <summary>
/// 界面状态
/// </summary>
public static class DlgState
{
    // 市集页签显示
    public const int Show = 2;
}

/// <summary>
/// 界面状态：每个模块（0 为主界面）当前的状态（主界面为页签号），设置时通知监听者
/// </summary>
public class DlgStateMgr
{
    public static DlgStateMgr instance = new DlgStateMgr();

    public static DlgStateMgr Instance
    {
        get { return instance; }
    }

    private Dictionary<int, int> dicState = new Dictionary<int, int>();
    /// <summary>
    /// Each (module, state) key holds one multicast delegate: AddListener combines onto it and
    /// RemoveListener subtracts from it.
    /// </summary>
    private Dictionary<KeyValuePair<int, int>, Action<bool>> dicListener = new Dictionary<KeyValuePair<int, int>, Action<bool>>();

    public void AddListener(int module, int state, Action<bool> onChanged)
    {
        var key = new KeyValuePair<int, int>(module, state);
        Action<bool> listener;
        dicListener.TryGetValue(key, out listener);
        dicListener[key] = listener + onChanged;
    }

    public void RemoveListener(int module, int state, Action<bool> onChanged)
    {
        var key = new KeyValuePair<int, int>(module, state);
        Action<bool> listener;
        if (dicListener.TryGetValue(key, out listener))
        {
            dicListener[key] = listener - onChanged;
        }
    }

    private int GetState(int module)
    {
        int state;
        // A module that was never set reads as -1, so its first SetState notifies any listeners
        // registered on state -1 with false.
        return dicState.TryGetValue(module, out state) ? state : -1;
    }

    /// <summary>
    /// 设置状态：先通知原来的状态(false)，再通知新的状态(true)
    /// </summary>
    public void SetState(int module, int state)
    {
        // Setting the same state again fires false and then true to the same listeners; for
        // example, calling SetState(0, 2) twice makes the market tab's listener receive false and
        // then true.
        Notify(module, GetState(module), false);
        dicState[module] = state;
        Notify(module, state, true);
    }

    private void Notify(int module, int state, bool isOn)
    {
        Action<bool> listener;
        if (dicListener.TryGetValue(new KeyValuePair<int, int>(module, state), out listener))
        {
            listener(isOn);
        }
    }
}
