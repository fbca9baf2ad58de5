/*
 * Displays one skill group in the skill tree and handles learning it. SetData takes the learned or
 * unlearned path depending on whether the player owns a skill of the group. It sets the icon
 * level, a rank-coloured or grey name, the dark overlay and the red point, then derives the tip
 * text from the red point it just set. SetDataDlg is the reduced display used when the floor has
 * no activate button. Clicking the icon opens the skill info dialog; for a learnable skill, that
 * dialog's learn event sends a learn request, and a successful reply opens the learn tip dialog.
 */
using UnityEngine;
using Game.Config;
using Swift;
using Swift.Lib;
using Swift.Server;
using UnityEngine.UI;
using DraroTia;

/// <summary>
/// 技能项
/// </summary>
public class SkillTreeItem : MonoBehaviour {
    SkillItemCtrl icon;
    Text txtSkillName;
    Text txtSkillTip;
    GameObject goDark;
    GameObject goRedpoint;

    /// <summary>
    /// Skill group id set by SetData and read again by the red point, the tip and the learn
    /// callback.
    /// </summary>
    int gid;
    // Use this for initialization
    void Awake () {
        UICtrlPair ctrlPair = this.GetComponent<UICtrlPair>();
        icon = ctrlPair.GetCtrlComponent<SkillItemCtrl>("icon");
        txtSkillName = ctrlPair.GetCtrlComponent<Text>("skillname");
        txtSkillTip = ctrlPair.GetCtrlComponent<Text>("skilltip");
        goDark = ctrlPair.GetCtrl("dark");
        goRedpoint = ctrlPair.GetCtrl("redpoint");
    }
    void Start()
    {
    }
    // Update is called once per frame
    void Update () {
	
	}

    public void SetData(int skgid)
    {
        this.gid = skgid;

        Skill skill = PlayerMgr.Instance.Player.SkillMgr.GetSkill_gid(gid);
        if (skill == null)
        {
            // Unlearned skills are shown at level 0. The name uses the rank colour only when the
            // skill's floor value is 1, otherwise it is grey.
            icon.SetData_Tmp(gid, 0, OnItemClick);

            SkillInfo info = ConfigHelper.GetSkillGroupInfo(gid);
            RankInfo rInfo = ConfigMgr.Instance.GetRankInfo(info.rank);

            bool active = PlayerMgr.Instance.Player.GrowProfile.GetSkillFloor(ConfigHelper.GetSkillFloor(skgid)) == 1;
            if (active)
            {
                txtSkillName.text = string.Format("<color=#{0}>{1}</color>", rInfo.color, info.name);
            }
            else
            {
                txtSkillName.text = string.Format("<color=grey>{0}</color>", info.name);
            }
            txtSkillTip.text = string.Empty;
            goDark.SetActive(true);

            // Must run before DealSkillTip below, which reads the red point's active state to
            // choose its text.
            DealRedPoint();
        }
        else
        {
            icon.SetData_Tmp(gid, skill.level, OnItemClick);
            SkillInfo info = skill.Info;
            RankInfo rInfo = ConfigMgr.Instance.GetRankInfo(info.rank);

            txtSkillName.text = string.Format("<color=#{0}>{1}</color>", rInfo.color, info.name);
            txtSkillTip.text = string.Empty;
            goDark.SetActive(false);
            goRedpoint.SetActive(false);
        }

        DealSkillTip();
    }

    public void SetDataDlg(int skgid)
    {
        // Only the icon and the name are set here; the tip, overlay and red point keep whatever
        // state the prefab has.
        icon.SetData_Tmp(skgid, 0, OnItemClick);
        SkillInfo info = ConfigHelper.GetSkillGroupInfo(skgid);
        RankInfo rInfo = ConfigMgr.Instance.GetRankInfo(info.rank);
        txtSkillName.text = string.Format("<color=#{0}>{1}</color>", rInfo.color, info.name);
    }

    void DealRedPoint()
    {
        goRedpoint.SetActive(DraroTia.Business.bnCommonHelper.CanSkillLearned(PlayerMgr.Instance.Player, gid));
    }

    void DealSkillTip()
    {
        // Priority order: a learnable skill shows the learnable text, a learned skill at full
        // level shows the full-level text, and anything else hides the tip.
        if (goRedpoint.activeSelf)
        {
            txtSkillTip.gameObject.SetActive(true);
            txtSkillTip.text = LanguageMgr.Instance.GetText("SKILLTREEITEM_91" ,"（可学习）");
            return;
        }
        else
        {
            Skill skill = PlayerMgr.Instance.Player.SkillMgr.GetSkill_gid(gid);
            if(skill != null && skill.isFullLevel)
            {
                txtSkillTip.gameObject.SetActive(true);
                txtSkillTip.text = string.Format(LanguageMgr.Instance.GetText("SKILLTREEITEM_99", "<color=#CEFBDE>（满级）</color>"));
                return;
            }
        }
        txtSkillTip.gameObject.SetActive(false);
    }

    void OnItemClick(int skgid)
    {
        GameObject go = DlgMgr.Instance.ShowDlg("CommonInfo/DlgSkillInfo", DlgGroup.Middle);
        DlgSkillInfo ctrl = go.GetComponent<DlgSkillInfo>();
        if (ctrl != null)
        {
            bool active = PlayerMgr.Instance.Player.GrowProfile.GetSkillFloor(ConfigHelper.GetSkillFloor(skgid)) == 1;
            Skill skill = PlayerMgr.Instance.Player.SkillMgr.GetSkill_gid(skgid);
            bool learned = skill != null;

            // The dialog gets a learn handler only when the floor is active and the skill is
            // unlearned. Learned skills show their current level, and skills on an inactive floor
            // are shown at level 1 without the extra flags.
            if (active)
            {
                if (!learned)
                {
                    ctrl.SetDataUnlearned(skgid, 0, 1, false);
                    ctrl.OnLearnEvent = this.OnLearnSkill;
                }
                else
                {
                    ctrl.SetData(skgid, 0, skill.level, false, true);
                }
            }
            else
            {
                ctrl.SetData(skgid, 0, 1);
            }
        }
    }

    void OnLearnSkill(int gid)
    {
        Dbase dt = new Dbase();
        dt.Add("sk", gid);
        GameSession.Instance.SendAsyn(4010, dt, OnLearnCallback);
    }
    /// <summary>
    /// On success the tip dialog is filled with this item's gid field, which SetData set; on
    /// failure the server's description is shown as a tip message.
    /// </summary>
    void OnLearnCallback(Dbase db)
    {
        if (RpcResponseUtil.IsSuccessAll(db))
        {
            GameObject go = DlgMgr.Instance.ShowDlg("SkillLearnTipDlg", DlgGroup.Middle);
            if (go != null)
            {
                SkillLearnTipDlg ctrl = go.GetComponent<SkillLearnTipDlg>();
                ctrl.SetData(gid);
            }
        }
        else
        {
            MsgBoxMgr.Instance.ShowTipMessage(RpcResponseUtil.Desc(db));
        }
    }
}
