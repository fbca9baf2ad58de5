/*
 * Runs callbacks when configured functions unlock. RegisterFunc stores one callback chain per
 * config id and calls it at once if the function's grid cell has already been passed. After that,
 * a change to the player's cls data invokes each chain whose grid value dropped from above zero to
 * zero. Seen-flags are stored through RedPointHelper under keys formed from funcKnown and the id.
 */
using System;
using System.Collections.Generic;
using DraroTia;
using Game.Config;
using Swift.Lib;
using Swift;
using DraroTia.Business;

/// <summary>
/// 1、监听数据库改变
/// 2、执行匿名的委托
/// </summary>
public class SystemUnlockMgr
{
    private Dictionary<int, Action> dicUnlock;
    private const string KnownKey = "funcKnown";

    public static SystemUnlockMgr Instance = new SystemUnlockMgr();

    public SystemUnlockMgr()
    {
    }

    public void Init()
    {
        dicUnlock = new Dictionary<int, Action>();
        //注册监听
        PlayerMgr.Instance.Player.Profile.AddListener("cls", OnCellChangedFunc);
    }

    /// <summary>
    /// 监听解锁功能
    /// 一定要保证功能是解锁的
    /// </summary>
    /// <param name="id">xml中表的ID</param>
    /// <param name="OnUnlock"></param>
    public void RegisterFunc(int id, Action OnUnlock)
    {
        SystemUnlockInfo info = ConfigMgr.Instance.GetSystemUnlockInfo(id);
        if (info == null) return;

        // Removing before adding stops the same delegate from being chained twice when it is
        // registered again, while different callbacks for one id accumulate.
        if (!dicUnlock.ContainsKey(id))
        {
            dicUnlock.Add(id, OnUnlock);
        }
        else
        {
            dicUnlock[id] -= OnUnlock;
            dicUnlock[id] += OnUnlock;
        }

        // 如果本来就是已经完成的格子，那么直接执行
        if (bnCommonHelper.CheckCellPassed(PlayerMgr.Instance.Player, info.grid_id))
        {
            if (OnUnlock != null) OnUnlock();
        }
    }

    /// <summary>
    /// 玩家是否已看过该功能（看过后不再显示箭头）
    /// </summary>
    public bool CheckKnown(int id)
    {
        // For example, id 5 reads the key funcKnown5.
        return RedPointHelper.Instance.CheckKnown(KnownKey + id);
    }

    public void SetKnown(int id)
    {
        RedPointHelper.Instance.SetKnown(KnownKey + id);
    }

    /// <summary>
    /// 重新执行功能的解锁委托，按是否已看过刷新箭头
    /// </summary>
    public void ShowFuncArrow(int id)
    {
        Action onUnlock;
        if (dicUnlock.TryGetValue(id, out onUnlock) && onUnlock != null)
        {
            onUnlock();
        }
    }

    /// <summary>
    /// 功能未解锁时的提示
    /// </summary>
    public string GetFuncTip(int id)
    {
        SystemUnlockInfo info = ConfigMgr.Instance.GetSystemUnlockInfo(id);
        return info == null ? string.Empty : info.desc;
    }

    /// <summary>
    /// 格子改变时检测是否执行匿名函数
    /// </summary>
    private void OnCellChangedFunc(object oldval, object newval)
    {
        if (dicUnlock.Count == 0) return;

        Dbase cls_old = (Dbase)oldval;
        Dbase cls_new = (Dbase)newval;

        foreach (KeyValuePair<int, Action> kv in dicUnlock)
        {
            int key = kv.Key;
            SystemUnlockInfo info = ConfigMgr.Instance.GetSystemUnlockInfo(key);
            if (info == null) continue;
            int grid_id = info.grid_id;

            // For grid 12 with an old value of 3 and a new value of 0, the callback fires; a grid
            // already at 0, or still above 0, does not fire.
            if (cls_old.QueryInt(grid_id.ToString()) > 0 && cls_new.QueryInt(grid_id.ToString()) == 0)
            {
                // Callbacks run while dicUnlock is being enumerated, so a callback must not
                // register a new id.
                kv.Value?.Invoke();
            }
        }
    }
}
