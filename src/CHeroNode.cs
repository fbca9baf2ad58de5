/*
 * Shows three hero slots, one main and two side, and plays enter, attack, hurt and heal actions on
 * the current hero. Start reads the template's animation times into the CNode action table under
 * keys 1 to 4. Init builds one HeroCtrl per hero entry. SetData moves a fallen hero to the back
 * and reparents every hero to match the new order. Each Do method starts the base timer and also
 * tells the current hero to animate.
 */
using Game.Config;
using Swift.Lib;
using System;
using System.Collections.Generic;
using UnityEngine;

public class CHeroNode : CNode
{
    GameObject heroItemOb;
    Transform[] heroContents;
    /// <summary>
    /// heroOrders holds heroCtrls keys in slot order, and position 0 is the main slot. For example,
    /// [0,1,2] becomes [1,2,0] once hero 0 dies and curOrder moves to 1.
    /// </summary>
    List<int> heroOrders = new List<int>();
    int curOrder;
    Dictionary<int, HeroCtrl> heroCtrls = new Dictionary<int, HeroCtrl>();

    void Awake()
    {
        UICtrlPair uICtrlPair = GetComponent<UICtrlPair>();
        heroItemOb = uICtrlPair.GetCtrl("HeroItem");
        heroContents = new Transform[3];
        heroContents[0] = uICtrlPair.GetCtrlComponent<Transform>("MainPos");
        heroContents[1] = uICtrlPair.GetCtrlComponent<Transform>("SubPos1");
        heroContents[2] = uICtrlPair.GetCtrlComponent<Transform>("SubPos2");
    }

    protected override void Start()
    {
        HeroCtrl model = heroItemOb.GetComponent<HeroCtrl>();
        // The template is hidden so only its clones are seen.
        heroItemOb.SetActive(false);
        //1、入场动画时间
        if (null != model)
        {
            CAct act = new CAct(model.EnterTime);
            actDic.Add(1, act);

            //2、攻击动画时间
            act = new CAct(model.AttackTime);
            actDic.Add(2, act);

            //3、受伤动画时间
            act = new CAct(model.InhurtTime);
            actDic.Add(3, act);

            //4、治疗动画时间
            act = new CAct(model.HealTime);
            actDic.Add(4, act);
        }
    }

    public override void Init(params object[] args)
    {
        //初始化列表
        curOrder = 0;
        List<Dbase> hpList = (List<Dbase>)args[0];
        bool isNpc = (bool)args[1];
        //初始化模型
        for (int i = 0; i < hpList.Count; i++)
        {
            //起始顺序
            heroOrders.Add(i);
            Dbase hero = hpList[i];

            // Entry i goes into slot i, so hpList must have at most three entries to fit
            // heroContents.
            GameObject item = GameObjectUtil.CreateItem(heroItemOb, heroContents[i]);
            HeroCtrl ctrl = item.GetComponent<HeroCtrl>();

            //英雄控制器
            heroCtrls.Add(i, ctrl);

            int heroId = hero.QueryInt("id");
            var level = hero.QueryInt("lvl");

            ctrl.SetData(heroId, i + 1, level, isNpc);

            ctrl.ShowName(i == 0);
        }
    }

    public override void SetData(params object[] args)
    {
        //当前顺序为args[0]
        var value = (int)args[0];
        // A changed order means the current hero fell. It is marked dead and moved to the end of
        // heroOrders before the new hero becomes current.
        if (value != curOrder)
        {
            heroCtrls[curOrder].SetDie();

            heroOrders.Remove(curOrder);
            heroOrders.Add(curOrder);
            curOrder = value;
        }
        for (int i = 0; i < heroOrders.Count; i++)
        {
            // Each hero is moved under the slot that matches its place in heroOrders. Only the
            // hero in front shows its name.
            heroCtrls[heroOrders[i]].Trans.SetParent(heroContents[i]);
            GameObjectUtil.Normalize(heroCtrls[heroOrders[i]].Trans);

            heroCtrls[heroOrders[i]].ShowName(i == 0);
        }
    }

    public override void Clear()
    {
        base.Clear();

        heroOrders.Clear();
        heroCtrls.Clear();

        foreach (var content in heroContents)
        {
            GameObjectUtil.ClearChildren(content);
        }
    }

    #region foreign APIS

    //Do Enter Action
    public void DoEnter(Action onComplete)
    {
        // The key-1 timer from actDic starts here, and the HeroCtrl also receives onComplete for
        // its own animation.
        base.DoAct(1, onComplete);

        heroCtrls[curOrder].Enter(onComplete);
    }

    //Do Attack Action
    public void DoAttack(Action onComplete)
    {
        base.DoAct(2, onComplete);

        heroCtrls[curOrder].DoAttack(onComplete);
    }

    public void DoHeal(Action onComplete,int val)
    {
        base.DoAct(4, onComplete);

        heroCtrls[curOrder].GetHeal(val, onComplete);
    }

    public void DoHurt(Action onComplete,int dmg)
    {
        base.DoAct(3, onComplete);

        heroCtrls[curOrder].GetHurt(dmg, onComplete);
    }

    #endregion

    public void SetCurHeroDie()
    {
        heroCtrls[curOrder].SetDie();
    }
}
