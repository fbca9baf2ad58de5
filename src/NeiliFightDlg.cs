/*
 * Plays a short power contest between one left hero and a right-side team, shown as two HP bars
 * draining. SetData resets positions, builds the right team from a template, starts BeginFight and
 * shows stage progress. After the enter tween the fighting flag is set, and Update drains both
 * bars in fixed steps every 0.1 seconds until one bar reports death. EndFight then plays the exit,
 * hides the dialog and calls the done callback. The skip button hides the dialog and calls that
 * callback at once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using ProjectS.Game;
using Swift.Lib;
using UnityEngine.UI;

public class SwitchActType
{
    public const int Switch = 1;
}

public class NeiliFightDlg : MonoBehaviour
{
    #region declaration
    HpCtrl HP_L;
    HpCtrl HP_R;
    GameObject Hero_L;
    GameObject Hero_R;
    Transform tfRHeroList;

    /// <summary>
    /// The fraction of the smaller pool drained per tick. With 1000 as the smaller power, delta is
    /// 30, and emptying it takes 34 ticks.
    /// </summary>
    float Ratio = 0.03f;

    Action DoneEvent;
    Button btnSkip;
    Transform tfProgress;
    ProgressItemCtrl goProgress;

    int curHP_L;
    int curHP_R;

    bool fighting = false;
    float timer = 0;
    int delta = 0;

    int cid = 0;
    int stage = 0;

    #region Check
    /// <summary>
    /// Start positions are captured in Awake so Silence can put the heroes back after tweens move
    /// them.
    /// </summary>
    Vector3 InitPos_L;
    Vector3 InitPos_R;
    #endregion
    #endregion

    #region Lifecycle
    void Awake()
    {
        UICtrlPair uICtrlPair = GetComponent<UICtrlPair>();
        HP_L = uICtrlPair.GetCtrlComponent<HpCtrl>("HP_L");
        HP_R = uICtrlPair.GetCtrlComponent<HpCtrl>("HP_R");
        Hero_L = uICtrlPair.GetCtrl("Hero_L");
        Hero_R = uICtrlPair.GetCtrl("Hero_R");
        tfRHeroList = uICtrlPair.GetCtrlComponent<Transform>("tfRHeroList");
        btnSkip = uICtrlPair.GetCtrlComponent<Button>("btnSkip");
        btnSkip.onClick.AddListener(OnBtnSkipClick);

        InitPos_L = Hero_L.transform.localPosition;
        InitPos_R = tfRHeroList.localPosition;
    }

    void Start()
    {
    }

    void Update()
    {
        if (fighting)
        {
            timer += Time.deltaTime;
            // Steps run at fixed 0.1 second ticks. Subtracting keeps leftover time, but a long
            // frame still runs only one tick.
            if (timer >= 0.1f)
            {
                timer -= 0.1f;

                if (delta == 0)
                {
                    EndFight();
                }
                else
                {
                    // Both sides lose delta per tick, and the weaker bar is hit first. If ChangeHp
                    // on it returns true, the stronger bar is left as is and the fight ends.
                    // curHP_L and curHP_R hold the start totals, so the chosen branch stays the
                    // same for the whole fight.
                    if (curHP_L > curHP_R)
                    {
                        if (HP_R.ChangeHp(delta * -1))
                        {
                            EndFight();
                        }
                        else
                        {
                            HP_L.ChangeHp(delta * -1);
                        }
                    }
                    else if (curHP_L < curHP_R)
                    {
                        if (HP_L.ChangeHp(delta * -1))
                        {
                            EndFight();
                        }
                        else
                        {
                            HP_R.ChangeHp(delta * -1);
                        }
                    }
                    else
                    {
                        // On a tie the left is hit first. When it reports death, the right still
                        // takes its step so both fall on the same tick.
                        if (HP_L.ChangeHp(delta * -1))
                        {
                            HP_R.ChangeHp(delta * -1);
                            EndFight();
                        }
                        else
                        {
                            HP_R.ChangeHp(delta * -1);
                        }
                    }
                }

            }
        }
    }
    #endregion

    #region Foreign APIS
    /// <summary>
    /// 设置战斗数据
    /// </summary>
    /// <param name="LHero"> Left Hero data</param>
    /// <param name="RHero"> RHero data</param>
    public void SetData(List<Dbase> LHero, List<Dbase> RHero, Action OnDone,int cid,int stage)
    {
        // Positions and shake rotations are reset before the dialog is reused for a new fight.
        Silence();

        fighting = false;
        DoneEvent = OnDone;
        GameObjectUtil.ClearChildren(tfRHeroList);

        //Set Data
        Dbase hero = null;
        //左手边有数据，且只有1个
        hero = LHero[0];
        int id = hero.QueryInt("id");
        int level = hero.QueryInt("lvl");
        int power = hero.QueryInt("nl");

        curHP_L = power;
        HP_L.SetData(power, power);

        SetHeroData(id, level, false, Hero_L);

        //右手边有多个，小队模式
        int totalPower = 0;
        for (int i = 0; i < RHero.Count; i++)
        {
            hero = RHero[i];
            id = hero.QueryInt("id");
            level = hero.QueryInt("lvl");
            power = hero.QueryInt("nl");

            totalPower += power;

            // Hero_R serves as a template and is cloned into tfRHeroList once per team member.
            GameObject goHero = GameObjectUtil.CreateItem(Hero_R, tfRHeroList);
            SetHeroData(id, level, true, goHero);
        }
        curHP_R = totalPower;
        HP_R.SetData(totalPower, totalPower);

        // BeginFight only schedules the fight. cid and stage are set after it but before
        // ShowProgress, which reads them.
        BeginFight();

        this.cid = cid;
        this.stage = stage;

        ShowProgress();
    }

    void SetHeroData(int id,int level,bool isnpc,GameObject goHero)
    {
        var name = goHero.transform.Find("Name").GetComponent<Text>();
        if (isnpc)
        {
            goHero.transform.Find("HeroItem").GetComponent<HeroItemCtrl>().SetNpc_Tmp(id, null);
            name.text = Game.Config.ConfigHelper.GetHeroName(id, isnpc);
        }
        else
        {
            goHero.transform.Find("HeroItem").GetComponent<HeroItemCtrl>().SetHero_Tmp(id, level, null);
            // The left side is labeled with the player's nickname, not a config name.
            name.text = ProjectS.Game.Player.Instance.NickName;
        }
    }
    #endregion

    #region PrivateFunc

    #region View

    //进场
    void Enter()
    {
        Hero_L.gameObject.SetActive(true);
        tfRHeroList.gameObject.SetActive(true);
        Hero_L.GetComponent<TweenPosition>().RePlay(true);
        tfRHeroList.GetComponent<TweenPosition>().RePlay(true);
    }

    //震动
    void Shake()
    {
        Hero_L.transform.Find("HeroItem").GetComponent<TweenRotation>().RePlay(true);
        for (int i = 0; i < tfRHeroList.childCount; i++)
        {
            tfRHeroList.GetChild(i).Find("HeroItem").GetComponent<TweenRotation>().RePlay(true);
        }
    }

    //谢幕
    void GetOut()
    {
        if (HP_L.isDie)
        {
            // Only the side whose bar reports death tweens back out.
            Hero_L.GetComponent<TweenPosition>().PlayReverse();
        }
        if (HP_R.isDie)
        {
            tfRHeroList.GetComponent<TweenPosition>().PlayReverse();
        }
    }

    //沉浸在自己世界
    void Silence()
    {
        Hero_L.transform.localPosition = InitPos_L;
        Hero_L.transform.Find("HeroItem").localRotation = Quaternion.Euler(0, 0, 0);
        Hero_L.transform.Find("HeroItem").GetComponent<TweenRotation>().enabled = false;

        tfRHeroList.localPosition = InitPos_R;
        for (int i = 0; i < tfRHeroList.childCount; i++)
        {
            tfRHeroList.GetChild(i).Find("HeroItem").localRotation = Quaternion.Euler(0, 0, 0);
            tfRHeroList.GetChild(i).Find("HeroItem").GetComponent<TweenRotation>().enabled = false;
        }
    }
    #endregion

    #region 核心逻辑
    //开始战斗逻辑
    void BeginFight()
    {

        // delta comes from the smaller pool, so that pool takes about 1/Ratio ticks to empty. For
        // example, left 200 and right 50 give (int)(50 * 0.03) = 1, and any result below 1 is
        // raised to 1.
        if (curHP_L >= curHP_R)
        {
            delta = (int)(curHP_R * Ratio);
        }
        else
        {
            delta = (int)(curHP_L * Ratio);
        }
        if (delta < 1)
        {
            delta = 1;
        }
        timer = 0;

        // Both sides are hidden here and shown again by Enter inside DelayBegin.
        Hero_L.gameObject.SetActive(false);
        tfRHeroList.gameObject.SetActive(false);
        StartCoroutine(DelayBegin());
    }

    //战斗结束
    void EndFight()
    {
        fighting = false;

        StartCoroutine(DelayEnd());
    }
    #endregion
    #endregion

    #region Coroutines
    /// <summary>
    /// fighting turns on about 1.3 seconds after SetData: 0.1 seconds, then Enter, then 1.2 seconds
    /// for the enter tween, then Shake.
    /// </summary>
    IEnumerator DelayBegin()
    {
        yield return new WaitForSeconds(0.1f);

        Enter();

        yield return new WaitForSeconds(1.2f);

        Shake();
        fighting = true;
    }

    //结束后延时退场
    IEnumerator DelayEnd()
    {
        yield return new WaitForSeconds(0.1f);

        Silence();
        GetOut();

        yield return new WaitForSeconds(1.2f);

        gameObject.SetActive(false);

        DoneEvent?.Invoke();
    }
    #endregion

    #region EventFunc
    void OnBtnSkipClick()
    {
        //中断战斗
        fighting = false;
        // Stopping coroutines here keeps a pending DelayEnd from calling DoneEvent a second time.
        StopAllCoroutines();

        gameObject.SetActive(false);
        DoneEvent?.Invoke();
    }
    #endregion

    #region Check
    void ShowProgress()
    {
        if (goProgress == null)
        {
            // The progress control is loaded under this dialog only once and reused across fights.
            goProgress = DlgMgr.Instance.LoadDlg("Ctrl/ProgressItem", transform).GetComponent<ProgressItemCtrl>();
        }

        var level = Game.Config.ConfigHelper.GetCellLevels(cid);

        // index is the position of stage among cid's levels, or -1 if stage is not among them.
        int index = level.IndexOf(stage);

        goProgress.SetData(level.Count, index);
    }
    #endregion
}
