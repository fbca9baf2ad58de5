/*
 * Drives one HpCtrl bar and reports each change through a CNode timer. The change happens either
 * at once or after a 0.3 second delay.
 */
using System;
using UnityEngine;

/// <summary>
/// Keys of the action table: ChangeLife waits 0 seconds and ChangeLife_Delay waits 0.3 seconds.
/// </summary>
public class LifeActType
{
    public const int ChangeLife = 1;
    public const int ChangeLife_Delay = 2;
}

public class CLifeNode : CNode
{

    HpCtrl hpCtrl;

    void Awake()
    {
        UICtrlPair uICtrlPair = GetComponent<UICtrlPair>();
        hpCtrl = uICtrlPair.GetCtrlComponent<HpCtrl>("HpBar");
    }

    protected override void Start()
    {
        CAct act;
        //添加血量改变的载入函数，传入函数，等待多少秒执行
        act = new CAct(0);
        actDic.Add(LifeActType.ChangeLife, act);

        //延时改变
        act = new CAct(0.3f);
        actDic.Add(LifeActType.ChangeLife_Delay, act);
    }

    public override void Init(params object[] args)
    {
    }

    public override void SetData(params object[] args)
    {
        int curLife = (int)args[0];
        int type = (int)args[1];

        hpCtrl.SetData(curLife, type);
    }

    public override void Clear()
    {
        base.Clear();

        hpCtrl.SetData(100, 100);
    }

    #region 外部接口

    /// <summary>
    /// 载入（马上改值）
    /// </summary>
    /// <param name="onComplete">回调函数</param>
    /// <param name="val">改变值</param>
    /// <returns></returns>
    public bool ChangeLife(Action onComplete, int val)
    {
        base.DoAct(LifeActType.ChangeLife, onComplete);

        // The value is applied now, while onComplete waits on the zero-second timer, so the
        // callback runs no earlier than a later frame.
        return hpCtrl.ChangeHp(val);
    }

    /// <summary>
    /// 延时改变
    /// </summary>
    /// <param name="onComplete"></param>
    /// <param name="val"></param>
    public void ChangeLifeDelay(Action<bool> onComplete, int val)
    {
        // Death is decided from the HP before the delay. With CurHP 20 and val -20, 20 + -20 = 0,
        // so isDie is true even though the bar changes only 0.3 seconds later.
        bool isDie = hpCtrl.CurHP + val <= 0;
        base.DoAct(LifeActType.ChangeLife_Delay, ()=> {

            hpCtrl.ChangeHp(val);
            onComplete?.Invoke(isDie);
        });
    }

    #endregion
}
