/*
 * Fills the hero screen's equipment slots. Awake maps each equip subtype to the child transform
 * named tf plus that number. SetData clears every slot and loads a StuffItem control into each
 * slot that the hero has equipped. HasEquip checks a token against the last hero set, and returns
 * false before any hero has been set.
 */
using DraroTia;
using Game.Config;
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 英雄界面的装备栏：每个装备位（tf1~tf8，按装备子类型）显示所穿的装备
/// 换装的请求不在工程里，changeEvent 无处触发
/// </summary>
public class DlgHeroInfo_Equip : MonoBehaviour
{
    Dictionary<int, Transform> dicSlot;

    Hero hero;

    void Awake()
    {
        UICtrlPair pair = GetComponent<UICtrlPair>();
        dicSlot = new Dictionary<int, Transform>();
        foreach (int index in EquipSubtypeDefine.GetAllTypes())
        {
            dicSlot.Add(index, pair.GetCtrlComponent<Transform>("tf" + index));
        }
    }

    public void SetData(Hero hero, Action changeEvent)
    {
        this.hero = hero;
        foreach (KeyValuePair<int, Transform> kv in dicSlot)
        {
            // Clearing first drops the previous hero's items, so a slot the new hero leaves empty
            // shows nothing.
            GameObjectUtil.ClearChildren(kv.Value);
            if (hero.HasEquip(kv.Key))
            {
                GameObject go = DlgMgr.Instance.LoadDlg("Ctrl/StuffItem", kv.Value);
                go.GetComponent<StuffItemCtrl>().SetData_Ins(hero.GetEquip(kv.Key));
            }
        }
    }

    /// <summary>
    /// 英雄是否穿着该装备
    /// </summary>
    public bool HasEquip(string etoken)
    {
        return hero != null && hero.HasEquip(etoken);
    }
}
