/*
 * Shows one camp's buff icons, with one BuffCtrl per buff id kept in buffCtrls. Start registers
 * three base-class acts: 1 for add, 2 for remove and 3 for clear. Each public change starts the
 * matching act with the caller's completion callback before updating the icons.
 */
using System.Collections.Generic;

using UnityEngine;

using Swift;
using Swift.Lib;

public class CBuffNode : CNode
{
    private GameObject buffItemOb;
    private Transform buffContent;

    private Dictionary<int, BuffCtrl> buffCtrls = new Dictionary<int, BuffCtrl>();

    private void Awake()
    {
        UICtrlPair ctrlPair = GetComponent<UICtrlPair>();
        buffItemOb = ctrlPair.GetCtrl("BuffItem");
        buffContent = ctrlPair.GetCtrlComponent<Transform>("BuffLst");
    }

    /// <summary>
    /// Keys 1, 2 and 3 are the ones AddBuff, RemoveBuff and ClearBuff pass to DoAct.
    /// </summary>
    protected override void Start()
    {
        CAct act = new CAct(0);
        actDic.Add(1, act);
        act = new CAct(0);
        actDic.Add(2, act);
        act = new CAct(0);
        actDic.Add(3, act);
    }

    public override void Init(params object[] args) {
    }

    /// <summary>
    /// Rebuilds the icons from a fight's starting buff list, sending each entry through AddBuff
    /// with a null callback.
    /// </summary>
    public override void SetData(params object[] args)
    {
        buffCtrls.Clear();
        GameObjectUtil.ClearChildren(buffContent);

        List<Dbase> buffLst = (List<Dbase>)args[0];
        for(int b = 0; b < buffLst.Count; b++)
        {
            Dbase buff = buffLst[b];
            int id = buff.QueryInt("id");
            int mul = buff.QueryInt("mul");
            int round = buff.QueryInt("r");

            AddBuff(null, id, mul, round);
        }
    }

    public override void Clear()
    {
        base.Clear();
        buffCtrls.Clear();
        GameObjectUtil.ClearChildren(buffContent);
    }

    public void AddBuff(System.Action onComplete, int id, int multiple, int round)
    {
        DoAct(1, onComplete);

        BuffCtrl compent = null;
        // An id already shown is updated in place rather than duplicated.
        if(!buffCtrls.TryGetValue(id, out compent))
        {
            GameObject ob = GameObjectUtil.CreateItem(buffItemOb, buffContent);
            compent = ob.GetComponent<BuffCtrl>();
            buffCtrls[id] = compent;
        }
        compent.SetData(id, multiple, round);
    }

    public void RemoveBuff(System.Action onComplete, int id)
    {
        DoAct(2, onComplete);
        BuffCtrl compent = null;
        // An unknown id still runs the act but changes no icons.
        if (buffCtrls.TryGetValue(id, out compent))
        {
            buffCtrls.Remove(id);
            Destroy(compent.gameObject);
        }
    }

    public void ClearBuff(System.Action onComplete)
    {
        DoAct(3, onComplete);
        buffCtrls.Clear();
        GameObjectUtil.ClearChildren(buffContent);
    }

    /// <summary>
    /// Called on each round switch so every shown icon can update.
    /// </summary>
    public void UpdateBuff()
    {
        foreach(KeyValuePair<int, BuffCtrl> kv in buffCtrls)
        {
            kv.Value.OnSwitchRound();
        }
    }
}
