/*
 * Shows one stage's briefing: its phase and name, the description, up to three enemy NPC portraits
 * with names and skills, the reward items, a line comparing the player's neili with the enemies'
 * total, and a progress bar for the stage within its cell. SetData fills every widget from a
 * StageInfo and remembers that stage and the cid. The click handlers later reuse the stored stage.
 * OnBattleClick checks that the player's neili is not far too low and then hands off to OnBattle.
 * OnBattle runs the fight at once, passes the report to BattleDlg and hides this dialog. Awake
 * must run before SetData, because it resolves all the widget references.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Game.Config;
using DraroTia.Battle;
using DraroTia.Business;
using DraroTia;
using Swift;
using Swift.Server;
using Swift.Lib;
using Game;

/// <summary>
/// 关卡界面
/// </summary>
public class StageViewDlg : MonoBehaviour
{
    /// <summary>
    /// Fixed UI widgets; Awake resolves them by name through UICtrlPair.
    /// </summary>
    Text stageTxt;  //阶段
    Text nameTxt;  //关卡名
    Text descTxt;  //介绍
    Text txtContinue;
    GameObject heroPrefab;  //英雄头像Prefab
    Transform heroContent;

    GameObject bonusPrefab; //奖励Prefab
    Transform bonusContent;

    /// <summary>
    /// Parents of three name slots and three skill-list slots. Their children are named "0", "1"
    /// and "2", matching the NPC index.
    /// </summary>
    Transform tsNameList;
    Transform tsSkillList;
    Text txtWords;

    SkipCtrl goSkip;
    ProgressItemCtrl goProgress;

    /// <summary>
    /// Both fields are set by SetData. The battle, progress and neili checks all read them, so
    /// SetData must come first.
    /// </summary>
    StageInfo stageInfo;      //该对话框当前关卡
    int cid;

    /// <summary>
    /// Looks up every widget by its control name and wires the two buttons. The close button only
    /// deactivates the dialog, so the fields stay filled for the next SetData.
    /// </summary>
    void Awake()
    {
        UICtrlPair uic = GetComponent<UICtrlPair>();
        stageTxt = uic.GetCtrlComponent<Text>("StageTxt");
        nameTxt = uic.GetCtrlComponent<Text>("NameTxt");
        descTxt = uic.GetCtrlComponent<Text>("DescTxt");
        heroContent = uic.GetCtrlComponent<Transform>("HeroLst");
        bonusContent = uic.GetCtrlComponent<Transform>("BonusLst");
        tsNameList = uic.GetCtrlComponent<Transform>("namelist");
        tsSkillList = uic.GetCtrlComponent<Transform>("skilllist");

        uic.GetCtrlComponent<Button>("BattleBtn").onClick.AddListener(() =>
        {
            this.OnBattleClick();
        });
        uic.GetCtrlComponent<Button>("CloseBtn").onClick.AddListener(() =>
        {
            this.gameObject.SetActive(false);
        });

        // Item templates are loaded once here and cloned for each NPC or reward in SetData.
        heroPrefab = Resources.Load<GameObject>("Prefabs/Ctrl/HeroItem");
        bonusPrefab = Resources.Load<GameObject>("Prefabs/Ctrl/BonusItem");

        txtWords = uic.GetCtrlComponent<Text>("txtwords");
        goSkip = uic.GetCtrlComponent<SkipCtrl>("goSkip");

        txtContinue = uic.GetCtrlComponent<Text>("txtContinue");
    }

    /// <summary>
    /// Rebuilds the whole dialog for one stage. If skip is true, the battle starts right after the
    /// widgets are filled, without the neili check in OnBattleClick. A null stageInfo still
    /// overwrites the stored fields and then leaves the old widgets as they were.
    /// </summary>
    public void SetData(int cid, StageInfo stageInfo, bool skip = false)
    {
        this.cid = cid;
        this.stageInfo = stageInfo;
        if (stageInfo == null)
        {
            return;
        }

        stageTxt.text = stageInfo.process_desc;
        nameTxt.text = stageInfo.name;
        // Config text holds the two characters backslash and n. Replacing them with a real newline
        // lets the description wrap where it was written.
        string replace = stageInfo.desc.Replace("\\n", "\n");
        descTxt.text = replace;

        GameObjectUtil.ClearChildren(heroContent);
        // Exactly three slots exist. Slot i is shown only when the stage has an i-th NPC; for
        // example, 2 NPCs show slots 0 and 1 and hide slot 2.
        for (int i = 0; i < 3; i++)
        {
            SetNameActive(i, i < stageInfo.Npcs.Count);
            SetSkillListActive(i, i < stageInfo.Npcs.Count);
        }

        // The sum of every NPC's fight neili is the enemy side's strength passed to ShowNeiliInfo.
        int totalneili = 0;
        for (int i = 0; i < stageInfo.Npcs.Count; i++)
        {
            GameObject goHero = GameObjectUtil.CreateItem(heroPrefab, heroContent);
            // A bottom pivot makes the chief's 1.2 scale grow the portrait upward instead of about
            // its centre.
            goHero.GetComponent<RectTransform>().pivot = new Vector2(0.5f, 0.0f);
            HeroItemCtrl ctrl = goHero.GetComponent<HeroItemCtrl>();
            ctrl.SetNpc_Tmp(stageInfo.Npcs[i], this.OnHeroItemClick);

            NpcInfo npcInfo = ConfigMgr.Instance.GetNpcInfo(stageInfo.Npcs[i]);
            FightInfo npcFight = ConfigMgr.Instance.GetFightInfo(npcInfo.fight_id);
            totalneili += npcFight.neili;
            if (npcInfo != null)
            {
                if (npcInfo.chief == 1)
                {
                    // The item was just created, so this scaling is applied once and does not add
                    // up over repeated SetData calls.
                    goHero.transform.localScale *= 1.2f;
                    ctrl.SetState(HeroItemState.Chief);
                }
                SetName(i, npcInfo.name);
                SetSkillList(i, npcInfo);
            }
        }

        GameObjectUtil.ClearChildren(bonusContent);
        // Each reward record carries type, num and para, which BonusCtrl turns into one reward
        // icon.
        List<Dbase> rewards = bnRewardHelper.GetRewards(stageInfo.reward_id);
        for (int i = 0; i < rewards.Count; i++)
        {
            int bonusType = rewards[i].QueryInt("type");
            int num = rewards[i].QueryInt("num");
            int para = rewards[i].QueryInt("para");

            GameObject goBonus = GameObjectUtil.CreateItem(bonusPrefab, bonusContent);
            BonusCtrl bonus = goBonus.GetComponent<BonusCtrl>();
            bonus.SetData(bonusType, num, para);
        }

        ShowNeiliInfo(PlayerMgr.Instance.Player.Profile.GetNeiliVal(), totalneili);

        // The skip path starts the battle and hides the dialog before ShowProgress runs, so the
        // progress bar is still updated while hidden.
        if (skip)
        {
            OnBattle();
        }

        ShowProgress();
    }

    /// <summary>
    /// 设置内力
    /// </summary>
    /// <param name="index"></param>
    /// <param name="neili"></param>
    void SetNeili(int index, string neili)
    {
        tsNameList.Find(index.ToString()).GetComponent<Text>().text += neili;
    }

    /// <summary>
    /// Picks a quote by the ratio of the larger neili to the smaller one. The result is at least
    /// 1.5 for the strongest quote, at least 1.1 for the middle one, and above 1 for the neutral
    /// one. For example, mine 150 against 100 gives 1.5, the player's "danger" line; mine 100
    /// against 130 gives 1.3, the enemy's "train longer" line. Equal values take the neutral quote
    /// directly.
    /// </summary>
    void ShowNeiliInfo(int myneili, int npcneili)
    {
        float ratio = 0;
        // The recommended tier is looked up from the enemy total only. If no tier matches, s1
        // stays empty and the {0} in the quote becomes nothing.
        NeiliInfo neiliInfo = ConfigHelper.GetNeiliInfo(npcneili);

        string s1 = string.Empty;
        if (neiliInfo != null)
        {
            s1 = string.Format(LanguageMgr.Instance.GetText("STAGEVIEWDLG_154", "\n（推荐内力境界：{0}）"), ConfigHelper.GetNeiliDesc(neiliInfo));
        }        
        string s2 = string.Empty;
        if (npcneili == myneili)
        {
            s2 = LanguageMgr.Instance.GetText("STAGEVIEWDLG_157", "<color=#FFFFFF>“内力竟旗鼓相当，来，战个痛快！”{0}</color>");
        }
        else
        {
            if (myneili > npcneili)
            {
                // Float division keeps fractions such as 1.05. If one side is 0, the ratio becomes
                // infinity and falls into the 1.5 branch.
                ratio = (myneili * 1.0f) / (npcneili * 1.0f);
                if (ratio >= 1.5f)
                {
                    s2 = LanguageMgr.Instance.GetText("STAGEVIEWDLG_163", "<color=#CEFBDE>“好深厚的内力！危险！危险！危险！”{0}</color>");
                }
                else if (ratio >= 1.1f)
                {
                    s2 = LanguageMgr.Instance.GetText("STAGEVIEWDLG_167", "<color=#CEFBDE>“内力在我等之上，勉强可以一战！拼了！”{0}</color>");
                }
                else if (ratio > 1f)
                {
                    s2 = LanguageMgr.Instance.GetText("STAGEVIEWDLG_171", "<color=#FFFFFF>“内力竟旗鼓相当，来！战个痛快！”{0}</color>");
                }
            }
            else
            {
                ratio = (npcneili * 1.0f) / (myneili * 1.0f);
                if (ratio >= 1.5f)
                {
                    s2 = LanguageMgr.Instance.GetText("STAGEVIEWDLG_179", "<color=#FF696B>“这如同蝼蚁般的内力，受死吧！”{0}</color>");
                }
                else if (ratio >= 1.1f)
                {
                    s2 = LanguageMgr.Instance.GetText("STAGEVIEWDLG_183", "<color=#FF696B>“你若早修炼几年内力，兴许还可以一战……”{0}</color>");
                }
                else if (ratio > 1f)
                {
                    s2 = LanguageMgr.Instance.GetText("STAGEVIEWDLG_187", "<color=#FFFFFF>“内力竟旗鼓相当，来！战个痛快！”{0}</color>");
                }
            }
        }        

        // s1 is inserted at the {0} that ends each quote, inside the colour tag. If s2 stays
        // empty, the line is blank even when a recommended tier exists.
        txtWords.text = string.Format(s2, s1);
    }

    /// <summary>
    /// 设置人物名称
    /// </summary>
    /// <param name="index"></param>
    /// <param name="name"></param>
    void SetName(int index, string name)
    {
        tsNameList.Find(index.ToString()).GetComponent<Text>().text = name;
    }
    /// <summary>
    /// Hides a slot without clearing its text, so the next SetName overwrites whatever was there.
    /// </summary>
    void SetNameActive(int index, bool active)
    {
        tsNameList.Find(index.ToString()).gameObject.SetActive(active);
    }

    /// <summary>
    /// 设置技能列表
    /// </summary>
    void SetSkillList(int index, NpcInfo info)
    {
        Transform tf = tsSkillList.Find(index.ToString());
        FightInfo fightInfo = ConfigMgr.Instance.GetFightInfo(info.fight_id);

        SkillItemCtrl ctrl = tf.Find("s1").GetComponent<SkillItemCtrl>();
        if (fightInfo.skill_1 > 0)
        {
            ctrl.SetData_ID(fightInfo.skill_1, this.OnSkillItemClick);
        }
        ctrl.gameObject.SetActive(fightInfo.skill_1 > 0);

        ctrl = tf.Find("s2").GetComponent<SkillItemCtrl>();
        if (fightInfo.skill_2 > 0)
        {
            ctrl.SetData_ID(fightInfo.skill_2, this.OnSkillItemClick);
        }
        ctrl.gameObject.SetActive(fightInfo.skill_2 > 0);

        ctrl = tf.Find("s3").GetComponent<SkillItemCtrl>();
        if (fightInfo.skill_3 > 0)
        {
            ctrl.SetData_ID(fightInfo.skill_3, this.OnSkillItemClick);
        }
        ctrl.gameObject.SetActive(fightInfo.skill_3 > 0);
    }
    private void SetSkillListActive(int index, bool active)
    {
        tsSkillList.Find(index.ToString()).gameObject.SetActive(active);
    }

    /// <summary>
    /// Opens the shared skill info dialog in the middle group for the clicked skill id.
    /// </summary>
    void OnSkillItemClick(int sid)
    {
        GameObject go = DlgMgr.Instance.ShowDlg("CommonInfo/DlgSkillInfo", DlgGroup.Middle);
        DlgSkillInfo skillInfo = go.GetComponent<DlgSkillInfo>();
        if (skillInfo != null)
        {
            skillInfo.SetData_ID(sid);
        }
    }

    /// <summary>
    /// Builds a tooltip of the NPC's fight stats. Health is always listed; every other stat appears
    /// only when it is above zero. The text is laid out one stat per line, and the tooltip is
    /// anchored to the item's frame child.
    /// </summary>
    void OnHeroItemClick(int id, HeroItemCtrl ctrl)
    {
        NpcInfo npcInfo = ConfigMgr.Instance.GetNpcInfo(id);
        FightInfo fightInfo = ConfigMgr.Instance.GetFightInfo(npcInfo.fight_id);

        string str = string.Format(LanguageMgr.Instance.GetText("STAGEVIEWDLG_235", "  气血：{0}\n"), fightInfo.hp);
        if (fightInfo.attack > 0)
        {
            str += string.Format(LanguageMgr.Instance.GetText("STAGEVIEWDLG_237", "  攻击：{0}\n"), fightInfo.attack);
        }
        if (fightInfo.defend > 0)
        {
            str += string.Format(LanguageMgr.Instance.GetText("STAGEVIEWDLG_239", "  防御：{0}\n"), fightInfo.defend);
        }
        if (fightInfo.agi > 0)
        {
            str += string.Format(LanguageMgr.Instance.GetText("STAGEVIEWDLG_241", "  兵器：{0}\n"), fightInfo.agi);
        }
        if (fightInfo.str > 0)
        {
            str += string.Format(LanguageMgr.Instance.GetText("STAGEVIEWDLG_243", "  外功：{0}\n"), fightInfo.str);
        }
        if (fightInfo.mag > 0)
        {
            str += string.Format(LanguageMgr.Instance.GetText("STAGEVIEWDLG_245", "  内功：{0}\n"), fightInfo.mag);
        }
        if (fightInfo.weapon_resistance > 0)
        {
            str += string.Format(LanguageMgr.Instance.GetText("STAGEVIEWDLG_247", "  兵器免伤：{0}\n"), fightInfo.weapon_resistance);
        }
        if (fightInfo.surgery_resistance > 0)
        {
            str += string.Format(LanguageMgr.Instance.GetText("STAGEVIEWDLG_249", "  外功免伤：{0}\n"), fightInfo.surgery_resistance);
        }
        if (fightInfo.magic_resistance > 0)
        {
            str += string.Format(LanguageMgr.Instance.GetText("STAGEVIEWDLG_251", "  内功免伤：{0}\n"), fightInfo.magic_resistance);
        }

        GameObject go = DlgMgr.Instance.ShowDlg("TipDlg", DlgGroup.Middle);
        TipDlg dlg = go.GetComponent<TipDlg>();
        dlg.SetData(npcInfo.name, str, ctrl.transform.Find("frame"));
    }

    /// <summary>
    /// Recomputes the enemy neili total from the stored stage. The gate applies only when the total
    /// is at least 500000. In that case the player needs at least 45 percent of it; for example, a
    /// total of 1000000 needs 450000. When the player is short, the message names the tier after
    /// the one matching that 45 percent target, or gives a generic line when no such tier is found,
    /// and the battle does not start.
    /// </summary>
    void OnBattleClick()
    {
        int totalneili = 0;
        NpcInfo npcInfo = null;
        FightInfo npcFight = null;
        for (int i = 0; i < stageInfo.Npcs.Count; i++)
        {
            npcInfo = ConfigMgr.Instance.GetNpcInfo(stageInfo.Npcs[i]);
            npcFight = ConfigMgr.Instance.GetFightInfo(npcInfo.fight_id);
            totalneili += npcFight.neili;
        }
        if (totalneili >= 500000)
        {
            int myneili = PlayerMgr.Instance.Player.Profile.GetNeiliVal();
            float target = totalneili * 0.45f;
            if ((myneili * 1.0f) < target)
            {
                NeiliInfo info = ConfigHelper.GetNeiliInfo(Mathf.RoundToInt(target));
                if (info != null)
                {
                    info = ConfigHelper.GetNextNeili(info.id);
                }
                if (info != null)
                {
                    MsgBoxMgr.Instance.ShowTipMessage(string.Format("魔力严重不足\n将魔力境界提升至<color=#ff696b>{0}</color>再来挑战", ConfigHelper.GetNeiliDesc(info)));
                }
                else
                {
                    MsgBoxMgr.Instance.ShowTipMessage("魔力严重不足\n将魔力境界提升至后再来挑战");
                }

                return;
            }
        }

        this.OnBattle();
    }

    /// <summary>
    /// Sends the player's single hero token against the stage's NPC ids, given as strings. The
    /// battle runs to completion here, not step by step. Its report data is tagged with the stage
    /// id, stage type, cid and type 1 so that BattleDlg knows where the fight came from. Without a
    /// player, nothing happens.
    /// </summary>
    void OnBattle()
    {
        PlayerData player = PlayerMgr.Instance.Player;
        if (player == null)
        {
            return;
        }

        List<string> player_team_tokens = new List<string>();
        player_team_tokens.Add(player.HeroMgr.GetHeroToken());

        List<string> enemyArray = new List<string>();
        for (int i = 0; i < stageInfo.Npcs.Count; i++)
        {
            enemyArray.Add(stageInfo.Npcs[i].ToString());
        }

        Battle battle = BattleMgr.NewBattle(PlayerMgr.Instance.Player, player_team_tokens, enemyArray, true, true);
        battle.RunBattle();

        Dbase data = battle.report.GetData();
        data.Add("stageId", stageInfo.id);
        data.Add("stageType", stageInfo.type);
        data.Add("cid", cid);
        data.Add("type", 1);

        GameObject go = DlgMgr.Instance.ShowDlg("BattleDlg", DlgGroup.Middle);
        BattleDlg dlg = go.GetComponent<BattleDlg>();
        dlg.SetData(data);

        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// The progress control is loaded under this dialog once and reused. Its index is the stage's
    /// position in the cell's level list, which is -1 when the stage is not in that list.
    /// </summary>
    void ShowProgress()
    {
        if (goProgress == null)
        {
            goProgress = DlgMgr.Instance.LoadDlg("Ctrl/ProgressItem", transform).GetComponent<ProgressItemCtrl>();
        }

        List<int> infos = ConfigHelper.GetCellLevels(cid);
        int curindex = infos.IndexOf(stageInfo.id);
        goProgress.SetData(infos.Count, curindex);
    }
}
