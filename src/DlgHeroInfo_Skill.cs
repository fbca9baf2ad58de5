/*
 * Shows a hero's three skills. Awake finds tfS1 to tfS3, and SetData clears each slot and loads a
 * SkillItem control for every non-empty token among S1, S2 and S3, so slot i always holds skill
 * i+1.
 */
using DraroTia;
using System;
using UnityEngine;

/// <summary>
/// 英雄界面的技能栏：三个技能位（tfS1~tfS3）显示所带的技能
/// 换技能的请求不在工程里，changeEvent 无处触发
/// </summary>
public class DlgHeroInfo_Skill : MonoBehaviour
{
    Transform[] tfSkills;

    void Awake()
    {
        UICtrlPair pair = GetComponent<UICtrlPair>();
        tfSkills = new Transform[3];
        for (int i = 0; i < tfSkills.Length; i++)
        {
            tfSkills[i] = pair.GetCtrlComponent<Transform>("tfS" + (i + 1));
        }
    }

    public void SetData(Hero hero, Action changeEvent, bool canChange)
    {
        string[] tokens = { hero.S1, hero.S2, hero.S3 };
        for (int i = 0; i < tfSkills.Length; i++)
        {
            // Clearing even when the token is empty removes the previous hero's skill from that
            // slot.
            GameObjectUtil.ClearChildren(tfSkills[i]);
            if (!string.IsNullOrEmpty(tokens[i]))
            {
                GameObject go = DlgMgr.Instance.LoadDlg("Ctrl/SkillItem", tfSkills[i]);
                go.GetComponent<SkillItemCtrl>().SetData_Ins(tokens[i], 0, null);
            }
        }
    }
}
