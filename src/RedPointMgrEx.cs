/*
 * Declares a second red-point manager that has the same dialog registry and checker lookup as
 * RedPointMgr, plus the empty RedPoint and rpChecker types. Init does nothing and both Perform
 * overloads return false without running any checks. Only registration, SetComp and GetChecker
 * carry logic, and each mirrors the RedPointMgr method of the same name.
 */
using System.Collections.Generic;
using Swift.Lib;
using Game.Config;
using UnityEngine;

public class RedPoint
{
    public RedPoint()
    {
    }
}

public class RedPointMgrEx
{
    #region foundamental member definition of singleton module

    public static RedPointMgr Instance = new RedPointMgr();

    #endregion

    // 有哪些面已经已经初始化注册了RedPointMgr
    private Dictionary<string, Transform> dicDialogs;

    // 有哪些红点
    private Dictionary<int, RedPoint> dicRedPoints;

    // 红点检测器
    private Dictionary<int, RedPointChecker> dicCheckers;


    public RedPointMgrEx()
    { }

    public void Init()
    {

    }

    public void RegisterDialog(string prefabName, Transform ts)
    {
        if (dicDialogs.ContainsKey(prefabName))
        {
            dicDialogs[prefabName] = ts;
        }
        else
        {
            dicDialogs.Add(prefabName, ts);
        }
    }

    public void UnRegister(string prefabName)
    {
        if (dicDialogs.ContainsKey(prefabName))
        {
            dicDialogs.Remove(prefabName);
        }
    }

    public bool Perform(int id, Dbase param)
    {
        // Always false, for any id or param.
        return false;
    }

    public bool Perform(string prefabname, Dbase param)
    {
        return false;
    }

    public void SetComp(RedPointInfo info, bool active)
    {
        if (string.IsNullOrEmpty(info.prefabs))
        { return; }

        if (dicDialogs.ContainsKey(info.prefabs))
        {
            // Same lookup as RedPointMgr.SetComp: the dialog root by prefab name, then the child
            // path in info.position, with dev_x and dev_y as the offset for a newly created point.
            Transform ts = dicDialogs[info.prefabs].Find(info.position);
            if (ts != null)
            {
                RedPointHelper.Instance.SetRedPointActive(ts, active, new UnityEngine.Vector2((float)info.dev_x, (float)info.dev_y));
            }
        }
    }

    public RedPointChecker GetChecker(int id)
    {
        if (dicCheckers.ContainsKey(id))
        {
            return dicCheckers[id];
        }

        return null;
    }
}

public class rpChecker
{
}
