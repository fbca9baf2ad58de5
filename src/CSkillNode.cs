/*
 * Shows one hero order's skills as a row of icons joined by combo arrows, and plays a pop-up
 * effect for each skill cast. Init receives the per-order skill and combo tables, and SetData
 * draws the row for one order. DoSkill clones the SkillEffect template, labels the clone with
 * combo text and the skill name, and replays its tweens. Each cast restarts a 1.1 second coroutine
 * that removes every spawned effect. The CNode timer for DoSkill lasts as long as the template's
 * alpha tween.
 */
using Game.Config;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SkillActType
{
    public const int DoSkill = 1;
}
public class CSkillNode : CNode
{
    #region 数据声明
    //渲染Prefab
    GameObject skillItemPrefab;
    GameObject skillArrowPrefab;
    GameObject goSkillEffect;
    Transform skillContent;
    Transform tfEffectContent;
    Text skillTxt;
    TweenAlpha skillImgTa;
    TweenAlpha heroImgTa;
    TweenAlpha skillTxtTa;
    TweenPosition skillTxtTp;
    CanvasGroup skillcg;

    //当前情况
    int curOrder;
    bool isNpc;

    //技能施展表
    Dictionary<int, List<int>> skillDic = new Dictionary<int, List<int>>();

    //技能连击表
    Dictionary<int, List<int>> skillCombolDic = new Dictionary<int, List<int>>();
    #endregion

    #region 脚本生命周期

    void Awake()
    {
        UICtrlPair uICtrlPair = GetComponent<UICtrlPair>();
        skillContent = uICtrlPair.GetCtrlComponent<Transform>("SkillLst");
        tfEffectContent = uICtrlPair.GetCtrlComponent<Transform>("tfContent");
        goSkillEffect = uICtrlPair.GetCtrl("SkillEffect");
        skillImgTa = uICtrlPair.GetCtrlComponent<TweenAlpha>("SkillEffect");
        skillTxt = uICtrlPair.GetCtrlComponent<Text>("SkillTxt");
        skillTxtTa = uICtrlPair.GetCtrlComponent<TweenAlpha>("SkillTxt");
        heroImgTa = uICtrlPair.GetCtrlComponent<TweenAlpha>("Icon");
        skillTxtTp = uICtrlPair.GetCtrlComponent<TweenPosition>("SkillTxt");
        skillItemPrefab = Resources.Load("Prefabs/Ctrl/SkillItem") as GameObject;
        skillArrowPrefab = Resources.Load("Prefabs/Ctrl/SkillArrow") as GameObject;
    }

    protected override void Start()
    {
        //初始化Act计时器
        CAct act = new CAct(skillImgTa.duration + skillImgTa.delay);
        actDic.Add(SkillActType.DoSkill, act);
    }

    #endregion



    #region 外部接口

    //初始化
    public override void Init(params object[] args)
    {
        // The dictionaries are kept by reference, so Clear later empties the caller's tables too.
        skillDic = (Dictionary<int, List<int>>)args[0];
        skillCombolDic = (Dictionary<int, List<int>>)args[1];
        isNpc = (bool)args[2];
    }

    //设置技能施展次序
    public override void SetData(params object[] args)
    {
        curOrder = (int)args[0];

        //清除旧的技能图标
        GameObjectUtil.ClearChildren(skillContent);

        // The dictionary indexer throws if curOrder has no entry in either table.
        List<int> skillList = skillDic[curOrder];
        List<int> comboList = skillCombolDic[curOrder];

        for (int j = 0; j < skillList.Count; j++)
        {
            if (j > 0)
            {
                //添加箭头图标
                GameObject goArrow = GameObjectUtil.CreateItem(skillArrowPrefab, skillContent);
                SkillArrowCtrl scArrow = goArrow.GetComponent<SkillArrowCtrl>();
                scArrow.SetData(comboList[j - 1]);
            }

            int skillID = skillList[j];
            GameObject goItem = GameObjectUtil.CreateItem(skillItemPrefab, skillContent);
            // A scale of -1 on x mirrors the icons for the NPC side.
            if (isNpc) goItem.transform.localScale = new Vector3(-1, 1, 1);
            SkillItemCtrl sc = goItem.GetComponent<SkillItemCtrl>();
            // Clicking an icon opens the skill info dialog for that skill ID.
            sc.SetData_ID(skillID, (int sid) =>
            {
                //点击显示技能贴士
                GameObject goInfo = DlgMgr.Instance.ShowDlg("CommonInfo/DlgSkillInfo", DlgGroup.Middle, null);
                DlgSkillInfo dlgSkillInfo = goInfo.GetComponent<DlgSkillInfo>();
                if (dlgSkillInfo != null)
                {
                    dlgSkillInfo.SetData_ID(sid, 0, false);
                }
            });
        }
    }

    public override void Clear()
    {
        base.Clear();

        skillDic.Clear();
        skillCombolDic.Clear();
        GameObjectUtil.ClearChildren(skillContent);
        GameObjectUtil.ClearChildren(tfEffectContent);
    }

    //施展技能
    public void DoSkill(Action onComplete, params object[] args)
    {
        base.DoAct(SkillActType.DoSkill, onComplete);

        int skillIndex = (int)args[0];
        //获取技能类别
        int comboID = skillDic[curOrder].IndexOf(skillIndex);
        if (comboID == 0)
        {
            GameObjectUtil.ClearChildren(tfEffectContent);
        }
        // This runs before the new effect exists, so only earlier effects get the flat curve, and
        // the 1.1 second clear restarts to cover the new one.
        RefreshTween();

        //生成技能图标
        GameObject newItem = GameObjectUtil.CreateItem(goSkillEffect, tfEffectContent);
        // From here the text and tween fields point at the clone's components, and the text starts
        // empty.
        InitComponents(newItem);

        //两连击或者三连击，显示combo文字
        if (comboID == 1)
        {
            skillTxt.text = LanguageMgr.Instance.GetText("todo", "『二连击』");
            skillTxt.color = Color.yellow;
        }
        else if (comboID == 2)
        {
            skillTxt.text = LanguageMgr.Instance.GetText("todo", "『三连击』");
            skillTxt.color = Color.red;
        }

        //添加技能名
        SkillInfo skillInfo = ConfigMgr.Instance.GetSkillInfo(skillIndex);
        if (skillInfo != null)
        {
            RankInfo rankInfo = ConfigMgr.Instance.GetRankInfo(skillInfo.rank);
            if (rankInfo != null)
            {
               // The name is added after any combo prefix, and only when the rank is found. The
               // rank color then replaces the combo color if it parses.
               skillTxt.text += $"{skillInfo.name}";
               ChangeColor(skillTxt,rankInfo.color);
            }
        }

        if (skillInfo != null)
            heroImgTa.GetComponent<Image>().sprite = IconMgr.GetSkill(skillInfo.icon.ToString());
        //PlayEffect
        skillImgTa.RePlay(true);
        heroImgTa.RePlay(true);
        skillTxtTa.RePlay(true);
        skillTxtTp.RePlay(true);
    }
    #endregion

    #region 私有逻辑

    //获取组件
    void InitComponents(GameObject goEffect)
    {
        skillTxt = goEffect.transform.Find("SkillTxt").GetComponent<Text>();
        skillImgTa = goEffect.GetComponent<TweenAlpha>();
        skillTxtTa = skillTxt.GetComponent<TweenAlpha>();
        skillTxtTp = skillTxt.GetComponent<TweenPosition>();
        heroImgTa = goEffect.transform.Find("Icon").GetComponent<TweenAlpha>();
        skillTxt.text = string.Empty;
    }


    //颜色转换
    void ChangeColor(Graphic obj,string strCol)
    {
        var col = new Color();
        // The rank color gets a leading '#' before parsing, so "FF0000" becomes "#FF0000". A
        // string that does not parse leaves the color unchanged.
        string colStr = @"#"+ strCol;
        if (ColorUtility.TryParseHtmlString(colStr, out col))
        {
            obj.color = col;
        }
    }

    //刷新Tween管理器
    void RefreshTween()
    {
        // This cancels the pending FadeOut so the 1.1 second clear restarts from this cast. CAct
        // timers run on StartUp.Instance and are not affected.
        StopAllCoroutines();
        foreach (var effect in tfEffectContent.GetComponentsInChildren<TweenAlpha>())
        {
            // AnimationCurve.Constant(0, 1, 1) holds the alpha curve at 1, so earlier effects stay
            // fully visible until FadeOut removes them.
            effect.animationCurve = AnimationCurve.Constant(0, 1, 1);
        }
        StartCoroutine((FadeOut()));
    }

    //淡出技能表现
    IEnumerator FadeOut()
    {
        yield return new WaitForSeconds(1.1f);
        // Every effect, the newest included, is removed 1.1 seconds after the last cast.
        GameObjectUtil.ClearChildren(tfEffectContent);
    }



    #endregion
}
