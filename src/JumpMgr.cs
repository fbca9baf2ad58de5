/*
 * Routes jumps between screens. Screens register an action under an integer id, and JumpTo splits
 * a '&'-separated route into ids and runs their actions in order. It can optionally stop at the
 * first id whose function is not open. Because actions are looked up step by step, an earlier step
 * can register the ids of later steps.
 */
using System;
using System.Collections.Generic;
using Game.Config;
using Swift.Lib;

/// <summary>
/// 跳转 id
/// </summary>
public static class JumpFuncID
{
    // 关闭中层、顶层界面，回到主界面；也是每条跳转路径的第一段 "0"
    public const int RETURN_LOGIN = 0;
}

/// <summary>
/// 背包页签（5）里的跳转 id
/// </summary>
public enum JumpTpye
{
    BagItemlistAll = 501,
    BagItemlistItem = 502,
    BagItemlistEquip = 503,
}

/// <summary>
/// 界面跳转：各界面注册自己的跳转 id，路径 "0&3&301" 依次执行 0、3、301
/// </summary>
public class JumpMgr
{
    public static JumpMgr Instance = new JumpMgr();

    private Dictionary<int, Action> dicJump = new Dictionary<int, Action>();

    public void Register(int id, Action onJump)
    {
        // Registering the same id again replaces the earlier action, so the last registration
        // wins.
        dicJump[id] = onJump;
    }

    /// <param name="route">跳转路径，'&'分隔的 id</param>
    /// <param name="checkActive">逐段检查功能是否开放，未开放则提示并停在那里</param>
    public void JumpTo(string route, bool checkActive = false)
    {
        foreach (int id in ConfigHelper.SplitToIntList(route))
        {
            // Returning here abandons the rest of the route, so no later id runs either.
            if (checkActive && !FuncActivateMgr.Instance.CheckFuncActive(id, true))
            {
                return;
            }
            // 每段执行时才查找：前一段打开的界面会注册后面的 id
            Action onJump;
            // An id with no registered action is skipped silently, and the route goes on.
            if (dicJump.TryGetValue(id, out onJump))
            {
                onJump();
            }
        }
    }

    /// <summary>
    /// 跳到地图页签
    /// </summary>
    public void JumpToGrid(int grid)
    {
        // Always runs route "0&4" with the open check: first back to the main screen, then tab 4,
        // the map tab in MainDlg.
        JumpTo("0&4", true);
    }
}
