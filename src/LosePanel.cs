/*
 * Shows the result of a lost battle. SetData fills in each NPC's remaining health and the
 * inner-power duel outcome from a result Dbase, then starts an auto-skip countdown. When the retry
 * callback fires, OnBtnAgainClick looks up the next stage for the stored cid, runs that battle at
 * once through BattleMgr and hands the report to BattleDlg. Awake must run before SetData, because
 * it resolves every control through UICtrlPair. Clicking the background or a jump button leaves
 * the panel without a retry.
 */
using Game;
using Game.Config;
using DraroTia;
using DraroTia.Battle;
using Swift.Lib;
using UnityEngine;
using UnityEngine.UI;

public class LosePanel : MonoBehaviour
{
    GameObject redP;
    Transform tfNPCLst;
    Button btnAgain;
    Text txtNeiliResult;
    Text txtContinue;
    SkipCtrl goSkip;
    /// <summary>
    /// Kept from SetData's "type" field so OnBattle can copy it into the next battle's arguments.
    /// </summary>
    int cType; 
    /// <summary>
    /// Key passed to GetNextStageInfoInCell on retry and forwarded to BattleDlg as "cid".
    /// </summary>
    int cid;
    int stage;

    void Awake()
    {
        UICtrlPair ctrlPair = this.GetComponent<UICtrlPair>();
        redP = ctrlPair.GetCtrl("RedP");
        goSkip = ctrlPair.GetCtrlComponent<SkipCtrl>("goSkip");

        txtContinue = ctrlPair.GetCtrlComponent<Text>("txtContinue");
        txtNeiliResult = ctrlPair.GetCtrlComponent<Text>("txtnl");
        tfNPCLst = ctrlPair.GetCtrlComponent<Transform>("npcLst");
        btnAgain = ctrlPair.GetCtrlComponent<Button>("AgainBtn");
        redP.SetActive(false);

        Button btnJumpNeiLi= ctrlPair.GetCtrlComponent<Button>("btnjumpneili");
        Button btnJumpXinFa = ctrlPair.GetCtrlComponent<Button>("btnjumpxinfa");
        Button btnJumpHero = ctrlPair.GetCtrlComponent<Button>("btnjumphero");
        Button btnJumpEquip = ctrlPair.GetCtrlComponent<Button>("btnjumpequip");

        btnJumpNeiLi.onClick.AddListener(() =>
        {
            JumpMgr.Instance.JumpTo("0&3&301");
        });
        btnJumpXinFa.onClick.AddListener(() =>
        {
            JumpMgr.Instance.JumpTo("0&3&303");
        });
        btnJumpHero.onClick.AddListener(() =>
        {
            JumpMgr.Instance.JumpTo("0&1");
        });
        btnJumpEquip.onClick.AddListener(() =>
        {
            JumpMgr.Instance.JumpTo("0&1");
        });
        
        // The retry button stays hidden; retry is reached through the callback handed to SkipCtrl
        // in SetData.
        btnAgain.gameObject.SetActive(false);

        //监听屏幕点击
        EventTriggerListener.Get(ctrlPair.GetCtrl("BG")).onPointerClick.AddListener((e) =>
        {
            DlgMgr.Instance.HideDlg("SummaryDlg");
        });
    }

    public void SetData(Dbase lpDb)
    {
        stage = lpDb.QueryInt("stage");
        cType = lpDb.QueryInt("type");
        cid = lpDb.QueryInt("cid");

        SetNPCLeftHp(lpDb);
        SetNeiliResult(lpDb);
        // SkipCtrl receives the retry handler, the tick callback that rewrites txtContinue, and 5,
        // the starting value the countdown text shows as seconds remaining.
        goSkip.SetData_AutoSkip(OnBtnAgainClick, OnCountDown, 5);
    }

    void OnCountDown(int time)
    {
        txtContinue.text = string.Format(LanguageMgr.Instance.GetText("LOSEPANEL_103", "点击屏幕继续") + "\n" + LanguageMgr.Instance.GetText("LOSEPANEL_103_1", "（ <color=#FFF773FF><size=40>{0}</size></color> 秒后重新挑战 ）"),time.ToString());
    }

    void OnBtnAgainClick()
    {
        DlgMgr.Instance.HideDlg("SummaryDlg");
        PlayerData info = PlayerMgr.Instance.Player;
        // The stage to fight is looked up again from cid; when the lookup returns null, the
        // summary is closed and no battle starts.
        StageInfo stageinfo = DraroTia.Business.bnCommonHelper.GetNextStageInfoInCell(info, cid);
        if (stageinfo != null)
        {
            this.OnBattle(stageinfo);
        }
    }
    void OnBattle(StageInfo stageInfo)
    {
        PlayerData info = PlayerMgr.Instance.Player;
        if (info == null)
        {
            return;
        }

        // The player side is a single hero token, and each stage NPC becomes one string tag, so a
        // stage with NPCs 1001 and 1002 gives ["1001","1002"].
        var heroTags = new System.Collections.Generic.List<string>();
        heroTags.Add(info.HeroMgr.GetHeroToken());

        var npcTags = new System.Collections.Generic.List<string>();
        for (int i = 0; i < stageInfo.Npcs.Count; i++)
        {
            npcTags.Add(stageInfo.Npcs[i].ToString());
        }
        // RunBattle finishes the fight before the dialog opens, so BattleDlg receives a completed
        // report plus stageId, type and cid.
        var battle = BattleMgr.NewBattle(PlayerMgr.Instance.Player, heroTags, npcTags, true, true);
        battle.RunBattle();

        Dbase _args = battle.report.GetData();
        _args.Add("stageId", stageInfo.id);
        _args.Add("type", this.cType);
        _args.Add("cid", this.cid);
        GameObject dlgGo = DlgMgr.Instance.ShowDlg("BattleDlg", DlgGroup.Middle);
        BattleDlg dlg = dlgGo.GetComponent<BattleDlg>();
        dlg.SetData(_args);

    }

    void SetNPCLeftHp(Dbase db)
    {
        System.Collections.Generic.List<Dbase> npcLst = db.QueryDbaseList("npc");
        GameObject goNPC;
        NpcInfo npcinfo;
        FightInfo fightInfo;
        float _left;
        float _percent;
        

        int goindex = 0;
        // All three slots under npcLst, named "0" to "2", are hidden first so that slots beyond
        // the NPC count stay hidden; each NPC then fills the next slot in list order.
        for (int i = 0; i < 3; i++)
        {
            SetNPCActive(i, false);
        }

        foreach (Dbase Value in npcLst)
        {
           goNPC= tfNPCLst.Find(goindex.ToString()).gameObject;
            goNPC.SetActive(true);
            npcinfo = ConfigMgr.Instance.GetNpcInfo(Value.QueryInt("id"));
            goNPC.transform.Find("Name").GetComponent<Text>().text = npcinfo.name;

            _left = Value.QueryInt("left");

            fightInfo = Game.Config.ConfigMgr.Instance.GetFightInfo(npcinfo.fight_id);
                       
            // _left is a float, so the division keeps fractions: a left of 450 against hp 1500
            // gives 30, shown as 30.00% by {0:F}; a left of 0 or less shows the defeated text
            // instead.
            _percent = _left / fightInfo.hp * 100;
            if (Value.QueryInt("left") > 0)
            {
                goNPC.transform.Find("Resulet").GetComponent<Text>().text = string.Format(LanguageMgr.Instance.GetText("LOSEPANEL_189", "气血剩余<color=#FF696B>{0:F}%</color>"), _percent);
            }
            else
            {
                goNPC.transform.Find("Resulet").GetComponent<Text>().text = LanguageMgr.Instance.GetText("LOSEPANEL_191", "已击败");
            }
            goindex++;
        }
    }

    void SetNPCActive(int index,bool active)
    {
        tfNPCLst.Find(index.ToString()).gameObject.SetActive(active);
    }

    void SetNeiliResult(Dbase db)
    {
        int nlcamp = db.QueryInt("nlcamp");
        System.Collections.Generic.List<Dbase> reportlist = db.QueryDbaseList("nl");

        // Only the first "nl" entry supplies the ratio. nlcamp 1 and 2 print it, 0 prints a draw
        // message without it, and any other value leaves the previous text in place.
        float ratio= reportlist[0].QueryFloat("ratio");
        if (nlcamp==1)
        {
            txtNeiliResult.text =string.Format( LanguageMgr.Instance.GetText("LOSEPANEL_211", "<color=#CEFBDE>内力比拼胜利：</color>敌方内力耗尽，元气大伤，气血损失{0:F}%！"), ratio);
        }
        else if (nlcamp == 2)
        {
            txtNeiliResult.text = string.Format(LanguageMgr.Instance.GetText("LOSEPANEL_216", "<color=#FF696B>内力比拼失败：</color>【主角】内力耗尽，元气大伤，气血损失<color=#FF696B>{0:F}</color>%！"), ratio);
        }
        else if (nlcamp == 0)
        {
            txtNeiliResult.text = string.Format(LanguageMgr.Instance.GetText("LOSEPANEL_221", "内力比拼平局：双方内力耗尽，元气大伤，气血各有损失！"));
        }
    }
}
