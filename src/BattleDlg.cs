/*
 * Plays back a battle already resolved into data. SetData stores the record and resets the view;
 * once Start has run, both camps are set up and the neili dialog opens with BeginFight as its
 * callback. BuildFightSteps splits each fight into groups of actions, PlayStep sends each action
 * to a camp node with a callback from CreateStepAction, and OnActionComplete counts those
 * callbacks down, playing the next group or the next fight when curActCnt reaches zero. After the
 * last fight, or on skip, Finish reports the result and hides the dialog; Clear resets the
 * counters so late callbacks do nothing.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

using Swift;
using Swift.Lib;

using DraroTia.Battle;

public class BattleDlg : MonoBehaviour
{
    /// <summary>
    /// Handler run with each dequeued action group; Enter points it at PlayStep and Clear sets it
    /// back to null.
    /// </summary>
    private delegate void StepAction(List<Dbase> dbLst);

    /// <summary>
    /// Indexed directly by the camp value from the battle data: Awake fills slot 1 (left) and slot
    /// 2 (right), and slot 0 stays null.
    /// </summary>
    private CampCtrl[] camps = new CampCtrl[3];

    private CSwitchNode switchNode;
    private Text roundTxt;
    private Text tipTxt;
    private Text battleTxt;
    private Text ampTxt;
    private GameObject ampRedP;
    private GameObject skipRedP;
    private RectTransform modRT;
    private RectTransform battleRT;

    /// <summary>
    /// Battle record from SetData; later steps read keys such as fcnt, lhero, rhero and nl, and the
    /// per-fight records built as "f" plus the fight index.
    /// </summary>
    private Dbase data;

    /// <summary>
    /// Index of the fight being played: -1 before the first, and Clear sets it to totalFight so a
    /// pending switch callback sees it as out of range.
    /// </summary>
    private int curFight;
    private int totalFight;
    /// <summary>
    /// Number of node animations still running for the current group; CreateStepAction raises it
    /// and OnActionComplete lowers it.
    /// </summary>
    private int curActCnt;
    private int winCamp;

    /// <summary>
    /// Playback speed multiplier; SwitchAmp also writes it to Time.timeScale and to PlayerPrefs
    /// under batAmp.
    /// </summary>
    private int amp = 1;
    private bool showAmp;
    private bool showSkip;
    /// <summary>
    /// Set in Start; SetData checks it to decide whether to play now or wait in DelayPlay.
    /// </summary>
    private bool hasStart;

    /// <summary>
    /// Queue of action groups for the current fight, filled by BuildFightSteps and taken from the
    /// front by OnActionComplete.
    /// </summary>
    private LinkedList<List<Dbase>> fightSteps = new LinkedList<List<Dbase>>();

    private StepAction OnStepActionComplete;

    private GameObject iconQiLeft;
    private GameObject iconQiRight;

    /// <summary>
    /// Created on the first ShowProgress call and reused after that.
    /// </summary>
    private ProgressItemCtrl goProgress;

    void Awake()
    {
        // Child controls are looked up by name through UICtrlPair.
        UICtrlPair ctrlPair = GetComponent<UICtrlPair>();
        ampRedP = ctrlPair.GetCtrl("AmpRedP");
        skipRedP = ctrlPair.GetCtrl("SkipRedP");

        camps[1] = ctrlPair.GetCtrlComponent<CampCtrl>("CampL");
        camps[2] = ctrlPair.GetCtrlComponent<CampCtrl>("CampR");

        switchNode = ctrlPair.GetCtrlComponent<CSwitchNode>("SwitchNode");
        ampTxt = ctrlPair.GetCtrlComponent<Text>("AmpTxt");

        tipTxt = ctrlPair.GetCtrlComponent<Text>("TipTxt");
        roundTxt = ctrlPair.GetCtrlComponent<Text>("RoundTxt");

        iconQiLeft = ctrlPair.GetCtrl("iconLeft");
        iconQiRight = ctrlPair.GetCtrl("iconRight");

        // Both neili icons open the same tip dialog, anchored to the icon that was clicked.
        EventTriggerListener.Get(iconQiLeft).onPointerClick.AddListener(
            delegate (PointerEventData d)
            {
                GameObject obDlg = DlgMgr.Instance.ShowDlg("TipDlg");
                TipDlg dlg = obDlg.GetComponent<TipDlg>();
                dlg.SetData(LanguageMgr.Instance.GetText("BATTLEDLG_66", "真气"), LanguageMgr.Instance.GetText("BATTLEDLG_66_1", "1格真气为100点。格数上限由首技能所需的施放真气决定。"), iconQiLeft.transform);
            });

        EventTriggerListener.Get(iconQiRight).onPointerClick.AddListener(
            delegate (PointerEventData d)
            {
                GameObject obDlg = DlgMgr.Instance.ShowDlg("TipDlg");
                TipDlg dlg = obDlg.GetComponent<TipDlg>();
                dlg.SetData(LanguageMgr.Instance.GetText("BATTLEDLG_74", "真气"), LanguageMgr.Instance.GetText("BATTLEDLG_74_1", "1格真气为100点。格数上限由首技能所需的施放真气决定。"), iconQiRight.transform);
            });

        EventTriggerListener.Get(roundTxt.gameObject).onPointerClick.AddListener(
            delegate(PointerEventData d)
            {
                MsgBoxMgr.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("BATTLEDLG_80", "30回合内未能击杀敌人，则战斗失败"));
            });


        battleTxt = ctrlPair.GetCtrlComponent<Text>("BattleTxt");
        battleRT = battleTxt.GetComponent<RectTransform>();
        modRT = ctrlPair.GetCtrlComponent<RectTransform>("Mod");

        // While speed-up is locked, the button only names the stage that unlocks it. Once it is
        // unlocked, the button marks the speed red points as seen and doubles amp, and SwitchAmp
        // wraps the top step back to 1. The speed cycles 1, 2 before the 4x stage is reached and
        // 1, 2, 4 after it.
        ctrlPair.GetCtrlComponent<Button>("AmpBtn").onClick.AddListener(
            delegate ()
            {
                if (!showAmp)
                {
                    Game.Config.StageInfo stageInfo = Game.Config.ConfigMgr.Instance.GetStageInfo(GlobalConst.SpeedUpStage);
                    if(stageInfo!=null)
                        MsgBoxMgr.Instance.ShowTipMessage(string.Format(LanguageMgr.Instance.GetText("BATTLEDLG_92", "完成{0}解锁战斗加速功能"), stageInfo.process_desc));
                }
                else
                {
                    if (!RedPointHelper.Instance.CheckKnown("Amp2"))
                    {
                        RedPointHelper.Instance.SetKnown("Amp2");
                    }

                    if (PlayerMgr.Instance.Player.Profile.MainStage >= GlobalConst.SpeedUp4AmpStage && !RedPointHelper.Instance.CheckKnown("Amp4"))
                    {
                        RedPointHelper.Instance.SetKnown("Amp4");
                    }

                    ShowRedPoint();

                    SwitchAmp(amp << 1);
                }
            });

        // Skip is gated the same way. Once it is unlocked, it calls Finish at once, whose Clear
        // drops the queued steps so that any callbacks still pending are ignored.
        ctrlPair.GetCtrlComponent<Button>("SkipBtn").onClick.AddListener(
          delegate ()
          {
              if (!showSkip)
              {
                  Game.Config.StageInfo stageInfo = Game.Config.ConfigMgr.Instance.GetStageInfo(GlobalConst.SkipStage);
                  if (stageInfo != null)
                      MsgBoxMgr.Instance.ShowTipMessage(string.Format(LanguageMgr.Instance.GetText("BATTLEDLG_114", "完成{0}解锁战斗跳过功能"), stageInfo.process_desc));
              }
              else
              {
                  if (!RedPointHelper.Instance.CheckKnown("Skip"))
                  {
                      RedPointHelper.Instance.SetKnown("Skip");
                  }

                  ShowRedPoint();

                  Finish();
              }
          });

    }

    void OnEnable()
    {
    }

    void Start()
    {
        hasStart = true;
    }

    /// <summary>
    /// Clear runs before playback so a reused dialog starts with an empty log, empty camps and a
    /// zero action count.
    /// </summary>
    public void SetData(Dbase args)
    {
        data = args;

        Clear();

        if (hasStart)
        {
            BeginPlay();
        }
        else
        {
            // If Start has not run yet, playback is deferred to DelayPlay, which checks hasStart
            // once per frame.
            StartCoroutine(DelayPlay());
        }

        ShowProgress();
    }

    IEnumerator<int> DelayPlay()
    {
        while (!hasStart)
        {
            yield return 0;
        }

        BeginPlay();
    }

    /// <summary>
    /// Both camps get their full lineups before any fight, since SetFightHero later maps lineup
    /// indexes to hero ids through HeroLst.
    /// </summary>
    void BeginPlay()
    {
        SetAmp();
        ShowRedPoint();

        // BeginFight increments before use, so its first call plays fight 0.
        curFight = -1;
        totalFight = data.QueryInt("fcnt");

        int lIsNpc = data.QueryInt("l_isnpc");
        List<Dbase> lHeroLst = data.QueryDbaseList("lhero");
        camps[1].InitHero(lHeroLst, lIsNpc == 1);

        int rIsNpc = data.QueryInt("r_isnpc");
        List<Dbase> rHeroLst = data.QueryDbaseList("rhero");
        camps[2].InitHero(rHeroLst, rIsNpc == 1);

        // BeginFight is only handed over here as a callback; with curActCnt at zero, no other path
        // starts the first fight.
        BeginNeiliFight(lHeroLst, rHeroLst);

        AppendMod(BattleMoD.ParseNeili(data.QueryList<Dbase>("nl")));
    }

    /// <summary>
    /// Restores the saved speed if speed-up is unlocked, otherwise forces 1x; an unset batAmp reads
    /// as 0 and becomes 1. The tip then names the first threshold not yet reached, in the order 2x
    /// speed, 4x speed, skip, and stays empty once all are met.
    /// </summary>
    void SetAmp()
    {
        int stageId = data.QueryInt("stageId");
        showAmp = PlayerMgr.Instance.Player.Profile.MainStage >= GlobalConst.SpeedUpStage;
        showSkip = PlayerMgr.Instance.Player.Profile.MainStage >= GlobalConst.SkipStage;

        if (!showAmp)
        {
            SwitchAmp(1);
        }
        else
        {
            int batAmp = PlayerPrefs.GetInt("batAmp");
            batAmp = batAmp == 0 ? 1 : batAmp;
            SwitchAmp(batAmp);
        }

        string tip = string.Empty;
        if (PlayerMgr.Instance.Player.Profile.MainStage < GlobalConst.SpeedUpStage)
        {
            tip = Game.Config.ConfigHelper.GetLevelName(GlobalConst.SpeedUpStage);
            tip = string.Format(LanguageMgr.Instance.GetText("BATTLEDLG_195", "完成{0}开启2倍速"), tip);
        }
        else if (PlayerMgr.Instance.Player.Profile.MainStage < GlobalConst.SpeedUp4AmpStage)
        {
            tip = Game.Config.ConfigHelper.GetLevelName(GlobalConst.SpeedUp4AmpStage);
            tip = string.Format(LanguageMgr.Instance.GetText("BATTLEDLG_200", "完成{0}开启4倍速"), tip);
        }
        else if (PlayerMgr.Instance.Player.Profile.MainStage < GlobalConst.SkipStage)
        {
            tip = Game.Config.ConfigHelper.GetLevelName(GlobalConst.SkipStage);
            tip = string.Format(LanguageMgr.Instance.GetText("BATTLEDLG_205", "完成{0}开启战斗跳过"), tip);
        }

        tipTxt.text = tip;
    }

    void ShowRedPoint()
    {
        // The speed red point shows while a reached tier, 2x or 4x, has not been marked seen; the
        // skip point works the same way for the skip stage.
        ampRedP.SetActive((PlayerMgr.Instance.Player.Profile.MainStage >= GlobalConst.SpeedUpStage && !RedPointHelper.Instance.CheckKnown("Amp2")) || (PlayerMgr.Instance.Player.Profile.MainStage >= GlobalConst.SpeedUp4AmpStage && !RedPointHelper.Instance.CheckKnown("Amp4")));
        skipRedP.SetActive(PlayerMgr.Instance.Player.Profile.MainStage >= GlobalConst.SkipStage && !RedPointHelper.Instance.CheckKnown("Skip"));
    }

    void BeginNeiliFight(List<Dbase> heroDbL,List<Dbase> heroDbR)
    {
        int cid = data.QueryInt("cid");
        int stageId = data.QueryInt("stageId");
        GameObject obDlg = DlgMgr.Instance.ShowDlg("BattleNeiliDlg");
        NeiliFightDlg dlg = obDlg.GetComponent<NeiliFightDlg>();
        dlg.SetData(heroDbL, heroDbR,BeginFight,cid,stageId);
    }

    /// <summary>
    /// Advances to the next fight or, past the last one, finishes. The fight's steps are built and
    /// played only when the switch node invokes the callback.
    /// </summary>
    void BeginFight()
    {
        curFight++;
        if (curFight >= totalFight)
        {
            Finish();
            return;
        }

        SetFightHero(curFight);

        AppendMod(string.Format(LanguageMgr.Instance.GetText("BATTLEDLG_237", "第{0}场"), curFight + 1));

        //重置回合
        ResetRound();

        switchNode.DoSwitch(delegate ()
        {
            // Clear sets curFight to totalFight, so a switch that completes after a skip or reset
            // does nothing here.
            if (curFight < 0 || curFight >= totalFight)
                return;

            BuildFightSteps(curFight);
            Enter();
        },curFight+1);
    }

    /// <summary>
    /// Loads the fight's starting state into both camps. The index stored with each hero is its
    /// position in the lineup given to InitHero, which maps it back to a hero id for the log.
    /// </summary>
    void SetFightHero(int index)
    {
        Dbase df = data.QueryDbase("f" + index);
        Dbase ldb = df.QueryDbase("l_hero");
        Dbase rdb = df.QueryDbase("r_hero");

        camps[1].SetData(ldb);
        camps[2].SetData(rdb);

        int lHeroId = camps[1].HeroLst[ldb.QueryInt("index")];
        int rHeroId = camps[2].HeroLst[rdb.QueryInt("index")];

        AppendMod(BattleMoD.BeginFight(lHeroId, rHeroId));
    }

    /// <summary>
    /// Actions accumulate until an entry of type 0, which closes the group. After each round, a
    /// synthetic entry of type 100 carrying round r+1 is added and opens the next group. Example:
    /// round 0 seq [A, B, 0, C, 0] and round 1 seq [D, 0] give the groups [A, B], [C] and [marker
    /// round 1, D].
    /// </summary>
    void BuildFightSteps(int index)
    {
        fightSteps.Clear();

        List<Dbase> steps = new List<Dbase>();

        Dbase df = data.QueryDbase("f" + index);
        winCamp = df.QueryInt("win");

        int roundCnt = df.QueryInt("rcnt");
        for(int r = 0; r < roundCnt; r++)
        {
            Dbase rd = df.QueryDbase("r" + r);
            List<Dbase> seq = rd.QueryDbaseList("seq");
            for(int s = 0; s < seq.Count; s++)
            {
                Dbase act = seq[s];
                if(act.QueryInt("type")!=0)
                {
                    steps.Add(act);
                }
                else
                {
                    // A copy is queued because steps is cleared and reused right after.
                    fightSteps.AddLast(new List<Dbase>(steps));
                    steps.Clear();
                }
            }

            Dbase d = new Dbase();
            d.Add("type", 100);
            d.Add("round", r+1);
            steps.Add(d);
        }
    }

    /// <summary>
    /// Each call adds one to curActCnt and returns the callback that takes it off again, so a group
    /// ends only when every animation started for it has reported back.
    /// </summary>
    System.Action CreateStepAction()
    {
        curActCnt++;
        return delegate () { OnActionComplete(true); };
    }

    void OnActionComplete(bool needDelay)
    {
        // Ignores callbacks that arrive after Clear has reset the count to zero.
        if (curActCnt <= 0)
            return;

        curActCnt--;
        if (curActCnt == 0)
        {
            // No groups left means the fight is over, so the next fight starts.
            if (fightSteps.Count == 0)
            {
                BeginFight();
            }
            else
            {
                var dbs = fightSteps.First.Value;
                fightSteps.RemoveFirst();
                OnStepActionComplete?.Invoke(dbs);
            }
        }
    }

    /// <summary>
    /// The two entry animations form the first counted batch; when both report back, the first
    /// queued group plays through PlayStep.
    /// </summary>
    void Enter()
    {
        camps[1].HeroNode.DoEnter(CreateStepAction());
        camps[2].HeroNode.DoEnter(CreateStepAction());

        OnStepActionComplete = PlayStep;
    }

    /// <summary>
    /// Logs the whole group once, then dispatches each action by its type; types without a case are
    /// skipped and start no counted animation.
    /// </summary>
    void PlayStep(List<Dbase> dbLst)
    {
        AppendMod(BattleMoD.ParseAction(dbLst));

        for (int i = 0; i < dbLst.Count; i++)
        {
            Dbase db = dbLst[i];
            switch (db.QueryInt("type"))
            {
                case (int)ActionType.ATTACK:
                    DoAttack(db);
                    break;

                case (int)ActionType.PLAY_SKILL:
                    DoSkill(db);
                    break;

                case (int)ActionType.NEW_BUFF:
                    NewBuff(db);
                    break;

                case (int)ActionType.REMOVE_BUFF:
                    RemoveBuff(db);
                    break;

                case (int)ActionType.CLEAR_BUFF:
                    ClearBuff(db);
                    break;

                case (int)ActionType.BUFF_DMG:
                    DoBuffDmg(db);
                    break;

                case (int)ActionType.HEAL:
                    DoHeal(db);
                    break;

                case (int)ActionType.CHANGE_ENERGY:
                    ChangeEnergy(db);
                    break;

                case (int)ActionType.GET_HURT:
                    GetHurt(db);
                    break;

                case (int)ActionType.SWITCH_ROUND:
                    SwitchRound(db);
                    break;
            }
        }
    }

    void DoAttack(Dbase args)
    {
        int camp = args.QueryInt("camp");
        camps[camp].HeroNode.DoAttack(CreateStepAction());
    }

    void DoSkill(Dbase args)
    {
        int camp = args.QueryInt("camp");
        int skill = args.QueryInt("skill");
        camps[camp].SkillNode.DoSkill(CreateStepAction(), skill);
    }

    void NewBuff(Dbase args)
    {
        int camp = args.QueryInt("camp");
        int buffId = args.QueryInt("buff");
        int mul = args.QueryInt("mul");
        int time = args.QueryInt("time");
        camps[camp].BuffNode.AddBuff(CreateStepAction(),buffId, mul, time);
    }

    void RemoveBuff(Dbase args)
    {
        int camp = args.QueryInt("camp");
        int buffId = args.QueryInt("buff");
        camps[camp].BuffNode.RemoveBuff(CreateStepAction(), buffId);
    }

    void ClearBuff(Dbase args)
    {
        int camp = args.QueryInt("camp");
        camps[camp].BuffNode.ClearBuff(CreateStepAction());
    }

    void DoBuffDmg(Dbase args)
    {
        int camp = args.QueryInt("camp");
        int dmg = args.QueryInt("dmg");

        // Buff damage is applied as a negative life change, for example dmg 30 becomes -30.
        camps[camp].LifeNode.ChangeLife(CreateStepAction(), -dmg);
    }

    void DoHeal(Dbase args)
    {
        int camp = args.QueryInt("camp");
        int heal = args.QueryInt("heal");
        camps[camp].HeroNode.DoHeal(CreateStepAction(), heal);
        // Only the hero animation is counted; the life bar change gets no callback, so the group
        // does not wait for it.
        camps[camp].LifeNode.ChangeLife(null,heal);
    }

    void ChangeEnergy(Dbase args)
    {
        int camp = args.QueryInt("camp");
        int val = args.QueryInt("val");
        camps[camp].EnergyNode.ChangeEnergy(CreateStepAction(), val);
    }

    void GetHurt(Dbase args)
    {
        int camp = args.QueryInt("camp");
        int dmg = args.QueryInt("dmg");
        camps[camp].HeroNode.DoHurt(CreateStepAction(), dmg);
        // As with healing, only the hurt animation is counted; the life change uses the delayed
        // variant with no callback.
        camps[camp].LifeNode.ChangeLifeDelay(null, -dmg);
    }

    /// <summary>
    /// Ticks buffs on both sides, then shows the round label as round + 1 and logs the round start
    /// in a highlight colour; it adds nothing to curActCnt.
    /// </summary>
    void SwitchRound(Dbase args)
    {
        camps[1].BuffNode.UpdateBuff();
        camps[2].BuffNode.UpdateBuff();

        int round = args.QueryInt("round");
        roundTxt.text = string.Format(LanguageMgr.Instance.GetText("BATTLEDLG_433", "第{0}回合"), round + 1);
        AppendMod("<Color=#cefbde>"+BattleMoD.BeginRound(round)+"</color>");
    }

    /// <summary>
    /// Puts the label and log back to the first round at the start of each fight.
    /// </summary>
    void ResetRound()
    {
        roundTxt.text = string.Format(LanguageMgr.Instance.GetText("BATTLEDLG_440", "第1回合"));
        AppendMod("<Color=#cefbde>"+BattleMoD.BeginRound(0) + "</color>");
    }

    /// <summary>
    /// The layout is rebuilt at once so the text's rect height includes the new line. If the text
    /// is taller than the Mod viewport, it is shifted up by the overflow to keep the last line in
    /// view; for example, heights 500 and 300 give y = 200.
    /// </summary>
    void AppendMod(string txt)
    {
        battleTxt.text += (txt + "\n");
        LayoutRebuilder.ForceRebuildLayoutImmediate(battleRT);
        if (battleRT.rect.height > modRT.rect.height)
        {
            float move = battleRT.rect.height - modRT.rect.height;
            battleRT.anchoredPosition = new Vector2(0, move);
        }
    }

    /// <summary>
    /// Values past the top unlocked tier wrap to 1: 4 becomes 1 before the 4x stage is reached, and
    /// 8 becomes 1 after it. The result is saved, applied to Time.timeScale and shown as X followed
    /// by the multiplier.
    /// </summary>
    void SwitchAmp(int val)
    {
        amp = val;
        if (PlayerMgr.Instance.Player.Profile.MainStage < GlobalConst.SpeedUp4AmpStage)
        {
            if ((amp ^ 4) == 0)
            {
                amp = 1;
            }
        }
        else
        {
            if ((amp ^ 8) == 0)
            {
                amp = 1;
            }
        }

        PlayerPrefs.SetInt("batAmp", amp);
        Time.timeScale = amp;
        ampTxt.text = string.Format("X{0}", amp);
    }

    /// <summary>
    /// Resets playback so the dialog can be reused or stopped mid-fight. With curFight set past the
    /// end and curActCnt at zero, pending switch and node callbacks return early, and the time
    /// scale goes back to 1.
    /// </summary>
    void Clear()
    {
        fightSteps.Clear();
        switchNode.Clear();
        camps[1].Clear();
        camps[2].Clear();
        Time.timeScale = 1;
        curActCnt = 0;
        curFight = totalFight;

        OnStepActionComplete = null;

        battleTxt.text = string.Empty;
        battleRT.anchoredPosition = Vector2.zero;
    }

    /// <summary>
    /// A win (r equal to 1) is reported to the server before the summary opens; a loss opens the
    /// summary at once with data for the lose panel. In both cases the dialog is hidden right away,
    /// without waiting for the server reply.
    /// </summary>
    void Finish()
    {
        Clear();
        int stageId = data.QueryInt("stageId");
        int stageType = data.QueryInt("stageType");
        int conType = data.QueryInt("type");
        int cid = data.QueryInt("cid");
        bool win = 1 == data.QueryInt("r");
        if (win)
        {
            Dbase db = new Dbase();
            db.Add("stage", stageId);
            db.Add("type", conType);
            db.Add("cid", cid);

            GameSession.Instance.SendAsyn(3750, db, delegate (Dbase res) {
                if(!Swift.Server.RpcResponseUtil.IsSuccessAll(res))
                {
                    // On a failed response, the error text is shown and no summary opens.
                    MsgBoxMgr.Instance.ShowTipMessage(Swift.Server.RpcResponseUtil.Desc(res));
                    gameObject.SetActive(false);
                    return;
                }

                List<Dbase> awardDbLst = res.QueryDbaseList("bonusLst");
                GameObject obDlg = DlgMgr.Instance.ShowDlg("SummaryDlg");
                SummaryDlg compent = obDlg.GetComponent<SummaryDlg>();
                compent.SetData(true, db, awardDbLst, null);

            });
        }
        else
        {
            GameObject obDlg = DlgMgr.Instance.ShowDlg("SummaryDlg");
            SummaryDlg compent = obDlg.GetComponent<SummaryDlg>();
            compent.SetData(false, null, null, GetLosePanelInfo(data));
        }

        DlgMgr.Instance.HideDlg("CommonInfo/DlgSkillInfo");
        DlgMgr.Instance.HideDlg("TipDlg");
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Copies the stage identity, the right-hand lineup as npc and the neili record into a new
    /// Dbase for the summary's lose panel.
    /// </summary>
    private Dbase GetLosePanelInfo(Dbase data)
    {
        return new Dbase
        {
            { "type", data.QueryInt("type") },
            { "cid", data.QueryInt("cid") },
            { "stage", data.QueryInt("stageId") },
            { "npc", data.QueryDbaseList("rhero") },
            { "nl", data.QueryDbaseList("nl") },
            { "nlcamp", data.QueryInt("nlcamp") }
        };
    }

    /// <summary>
    /// Positions the progress bar by the stage's place in its cell's level list; IndexOf gives -1
    /// when the stage is not in that list.
    /// </summary>
    void ShowProgress()
    {
        int cid = data.QueryInt("cid");
        int stageId = data.QueryInt("stageId");
        if (goProgress == null)
        {
            goProgress = DlgMgr.Instance.LoadDlg("Ctrl/ProgressItem", this.transform).GetComponent<ProgressItemCtrl>();
        }
        List<int> list = Game.Config.ConfigHelper.GetCellLevels(cid);
        int index = list.IndexOf(stageId);
        goProgress.SetData(list.Count, index);
    }
}
