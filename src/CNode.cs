/*
 * Base for battle display nodes. Subclasses fill actDic in Start, and DoAct runs a callback
 * through the CAct registered for a type.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class CNode : MonoBehaviour
{
    protected Dictionary<int, CAct> actDic = new Dictionary<int, CAct>();

    protected abstract void Start();

    //初始化数据
    public abstract void Init(params object[] args);

    //传入数据更新逻辑
    public abstract void SetData(params object[] args);

    public virtual void Clear()
    {
        foreach (var act in actDic.Values)
        {
            act.Clear();
        }
    }

    protected virtual void DoAct(int actType, Action onComplete, params object[] args)
    {
        CAct act = null;
        // A type with no registered CAct, as before Start has filled actDic, runs onComplete at
        // once with no delay.
        if (!actDic.TryGetValue(actType, out act))
        {
            onComplete?.Invoke();
        }
        else
        {
            act.DoAct(onComplete);
        }
    }
}
