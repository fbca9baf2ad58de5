/*
 * Shows one skill as a clickable icon tile that can be bound in three ways: by skill config id, by
 * skill group template id with a caller-given level, or by a player-owned skill instance token.
 * Awake finds the child controls by name through UICtrlPair and wires the frame button. Each
 * SetData_* call stores its key and callback, switches CurMode, and fills the icon, frame, level
 * and the optional category and cost widgets from the matching config record. A click is routed by
 * CurMode to the callback of the last SetData_* call, which receives the key that call stored.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using Game.Config;

public class SkillItemCtrl : MonoBehaviour
{
    #region ctrls
    Image imgHead;
    Button btnFrame;
    Text txtLevel;
    Text txtCost;
    GameObject goRedpoint;
    Image imgCata;
    #endregion

    int sid;
    int gid;
    string token;

    public string skillToken
    {
        get { return token; }
    }

    public int skillGid
    {
        get { return gid; }
    }
    /// <summary>
    /// Chooses which key and callback OnBtnFrameClick uses: 1 for skill id, 2 for group template, 3
    /// for instance token. It starts at 1, so a click before any SetData call goes to
    /// OnClickEvent_ID with sid 0 if that public delegate has been set.
    /// </summary>
    int CurMode = 1;
    public Action<int> OnClickEvent_ID;
    public Action<int> OnClickEvent_Tmp;
    public Action<string> OnClickEvent_Ins;

    /// <summary>
    /// The setters null-check only imgCata and txtCost, so those two controls may be missing from
    /// the prefab; the other controls are used unchecked.
    /// </summary>
    void Awake()
    {
        var pair = GetComponent<UICtrlPair>();
        imgHead = pair.GetCtrlComponent<Image>("head");
        btnFrame = pair.GetCtrlComponent<Button>("frame");
        txtLevel = pair.GetCtrlComponent<Text>("level");
        btnFrame.onClick.AddListener(OnBtnFrameClick);
        goRedpoint = pair.GetCtrl("redpoint");
        imgCata = pair.GetCtrlComponent<Image>("cata");
        txtCost = pair.GetCtrlComponent<Text>("cost");
    }

    #region unity
    void Start()
    {

    }

    void Update()
    {

    }
    #endregion

    public void SetData_ID(int skillid, Action<int> clickevent)
    {
        CurMode = 1;
        sid = skillid;
        OnClickEvent_ID = clickevent;
        // An id with no config entry throws, and by then sid and the callback have already been
        // overwritten.
        var skillInfo = Game.Config.ConfigMgr.Instance.GetSkillInfo(sid);
        if (skillInfo == null)
        {
            throw new Exception(string.Format(LanguageMgr.Instance.GetText("SKILLITEMCTRL_57", "找不到技能配置信息{0}"), sid));
        }
        imgHead.sprite = IconMgr.GetSkill(skillInfo.icon.ToString());
        btnFrame.image.sprite = IconMgr.GetHeroFrame(skillInfo.rank.ToString());
        // In this mode the level text comes from the config grade; the other two modes take the
        // level from the caller.
        txtLevel.text = string.Format("{0}级", skillInfo.grade);
        if (imgCata != null)
        {
            imgCata.sprite = IconMgr.GetCamp(skillInfo.category.ToString());
        }
        if (txtCost != null)
        {
            // Integer division: a vitality of 250 shows as 2, and any value under 100 shows as 0.
            txtCost.text = string.Format("{0}", skillInfo.vitality / 100);
        }
    }

    public void SetData_Tmp(int tmp_id, int level, Action<int> clickevent = null)
    {
        CurMode = 2;
        gid = tmp_id;
        OnClickEvent_Tmp = clickevent;
        var skillInfo = Game.Config.ConfigHelper.GetSkillGroupInfo(gid);
        if (skillInfo == null)
        {
            throw new Exception(string.Format(LanguageMgr.Instance.GetText("SKILLITEMCTRL_72", "找不到技能配置信息{0}"), gid));
        }
        imgHead.sprite = IconMgr.GetSkill(skillInfo.icon.ToString());
        btnFrame.image.sprite = IconMgr.GetHeroFrame(skillInfo.rank.ToString());
        // A level of 0 or less hides the level label instead of showing a zero level.
        txtLevel.gameObject.SetActive(level > 0);
        if (level > 0)
        {
            txtLevel.text = string.Format("{0}级", level);
        }
        if (imgCata != null)
        {
            imgCata.sprite = IconMgr.GetCamp(skillInfo.category.ToString());
        }
        if (txtCost != null)
        {
            txtCost.text = string.Format("{0}", skillInfo.vitality / 100);
        }
    }

    public void SetData_Ins(string ins_token, int level, Action<string> clickevent)
    {
        CurMode = 3;
        token = ins_token;
        OnClickEvent_Ins = clickevent;
        // The token is looked up in the local player's skill manager; a missing instance, or one
        // that is not a DraroTia.Skill, throws.
        var skill = PlayerMgr.Instance.Player.SkillMgr.Query(token) as DraroTia.Skill;
        if (skill == null)
        {
            throw new Exception(string.Format(LanguageMgr.Instance.GetText("SKILLITEMCTRL_89", "找不到该技能{0}"), token));
        }
        var skillInfo = skill.Info;
        imgHead.sprite = IconMgr.GetSkill(skillInfo.icon.ToString());
        btnFrame.image.sprite = IconMgr.GetHeroFrame(skillInfo.rank.ToString());
        // The shown level is the caller's argument, not a value read from the skill instance.
        txtLevel.gameObject.SetActive(level > 0);
        if (level > 0)
        {
            txtLevel.text = string.Format("{0}级", level);
        }
        if (imgCata != null)
        {
            imgCata.sprite = IconMgr.GetCamp(skillInfo.category.ToString());
        }
        if (txtCost != null)
        {
            txtCost.text = string.Format("{0}", skillInfo.vitality / 100);
        }
    }

    #region set
    public void SetRaycastTarget(bool enable)
    {
        btnFrame.image.raycastTarget = enable;
    }
    public void SetRedPoint(bool active)
    {
        // Tolerates prefabs without a red point control.
        if (goRedpoint == null)
        {
            return;
        }
        goRedpoint.SetActive(active);
    }
    #endregion

    void OnBtnFrameClick()
    {
        // Null callbacks are ignored, and a CurMode outside 1 to 3 does nothing.
        switch (CurMode)
        {
            case 1:
                if (OnClickEvent_ID == null)
                {
                    return;
                }
                OnClickEvent_ID(sid);
                break;
            case 2:
                if (OnClickEvent_Tmp == null)
                {
                    return;
                }
                OnClickEvent_Tmp(gid);
                break;
            case 3:
                if (OnClickEvent_Ins == null)
                {
                    return;
                }
                OnClickEvent_Ins(token);
                break;
        }
    }

}
