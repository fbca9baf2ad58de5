/*
 * Shows the result of ranking one item up. SetData takes the old item id, and ShowInfo reads its
 * compose config to get the new id and fills three item slots. SetProp then builds a stat
 * comparison table and SetRank sets the two rank labels and icon from config. Missing config makes
 * a step return early and leaves its part of the dialog untouched. Tapping the background hides
 * the dialog.
 */
using System.Collections.Generic;
using DraroTia;
using Swift.Lib;
using Swift.Server;
using Swift;
using AppGame.App;
using Game.Config;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using DraroTia.Business;

///物品进阶成功弹出的界面
public class ItemRankUpSucDlg : MonoBehaviour
{
    private Transform tfOld;
    private Transform tfNew;
    private Transform tfItem;
    private Transform tfPropContent;
    private Image imgRankIcon;
    private Text txtOldRank;
    private Text txtNewRank;
    private GameObject goProp;
    /// <summary>
    /// oldId comes from SetData. newId is the reward_item of oldId's compose config, set in
    /// ShowInfo before SetProp and SetRank read it.
    /// </summary>
    private int oldId;
    private int newId;

    void Awake()
    {
        UICtrlPair data = GetComponent<UICtrlPair>();

        tfOld = data.GetCtrlComponent<Transform>("tfOld");
        tfNew = data.GetCtrlComponent<Transform>("tfNew");
        tfItem = data.GetCtrlComponent<Transform>("tfItem");
        tfPropContent = data.GetCtrlComponent<Transform>("tfPropContent");
        txtOldRank = data.GetCtrlComponent<Text>("txtOldRank");
        txtNewRank = data.GetCtrlComponent<Text>("txtNewRank");
        imgRankIcon = data.GetCtrlComponent<Image>("imgRankIcon");
        goProp = data.GetCtrl("goProp");
        // A click on BG only deactivates the dialog without destroying it, so it can be shown
        // again through SetData.
        EventTriggerListener.Get(data.GetCtrl("BG")).onPointerClick.AddListener(delegate (PointerEventData d)
        {
            gameObject.SetActive(false);
        });
    }

    public void SetData(int id)
    {
        oldId = id;
        ShowInfo();
    }

    private void ShowInfo()
    {
        ItemComposeInfo ico = ConfigMgr.Instance.GetItemComposeInfo(oldId);

        // Without compose config there is no target item, so nothing is shown or updated.
        if (ico == null)
        {
            return;
        }
            
        newId = ico.reward_item;

        // tfItem and tfNew both show the new item; tfOld shows the item being ranked up.
        GameObject go = DlgMgr.Instance.LoadDlg("Ctrl/StuffItem", tfItem);
        StuffItemCtrl sic = go.GetComponent<StuffItemCtrl>();
        sic.SetData_Tmp(newId);

        go = DlgMgr.Instance.LoadDlg("Ctrl/StuffItem", tfOld);
        sic = go.GetComponent<StuffItemCtrl>();
        sic.SetData_Tmp(oldId);

        go = DlgMgr.Instance.LoadDlg("Ctrl/StuffItem", tfNew);
        sic = go.GetComponent<StuffItemCtrl>();
        sic.SetData_Tmp(newId);

        SetProp();
        SetRank();
    }

    //设置阶数
    private void SetRank()
    {
        ItemInfo oldInfo = ConfigMgr.Instance.GetItemInfo(oldId);
        ItemInfo newInfo = ConfigMgr.Instance.GetItemInfo(newId);

        if (oldInfo == null || newInfo == null)
        {
            return;
        }

        RankInfo oldRank = ConfigMgr.Instance.GetRankInfo(oldInfo.rank);
        RankInfo newRank = ConfigMgr.Instance.GetRankInfo(newInfo.rank);

        if (oldRank == null || newRank == null)
        {
            return;
        }
            
        // The rank colour goes into a rich-text color tag; for example colour ff0000 and name X
        // give <color=#ff0000>X</color>.
        txtOldRank.text = string.Format("<color=#{0}>{1}</color>", oldRank.color, oldRank.name);
        txtNewRank.text = string.Format("<color=#{0}>{1}</color>", newRank.color, newRank.name);

        // The icon follows the new rank's sign_icon only.
        imgRankIcon.sprite = IconMgr.GetRankIcon(newRank.sign_icon.ToString());
    }

    /// <summary>
    /// Builds rows of old versus new values: combat power first, then each flat stat, then each
    /// percentage stat, as long as the old or the new item has a positive value.
    /// </summary>
    private void SetProp()
    {
        //加法
        List<KeyValuePair<string, Vector2>> addList = new List<KeyValuePair<string, Vector2>>();
        //乘法
        List<KeyValuePair<string, Vector2>> percentList = new List<KeyValuePair<string, Vector2>>();

        EquipPropInfo oldEpi = ConfigMgr.Instance.GetEquipPropInfo(oldId);
        EquipPropInfo newEpi = ConfigMgr.Instance.GetEquipPropInfo(newId);

        if (oldEpi == null || newEpi == null)
        {
            return;
        }

        // Because either side being positive is enough, a stat gained or lost on rank-up still
        // shows, with 0 on the other side.
        if (oldEpi.add_hp > 0 || newEpi.add_hp > 0)
        {
            // The pair is kept as Vector2 floats, and flat values are cast back to int when the
            // row is filled.
            addList.Add(new KeyValuePair<string, Vector2>(LanguageMgr.Instance.GetText("DLGENHANCE_167", "气血"), new Vector2(oldEpi.add_hp, newEpi.add_hp)));
        }

        if (oldEpi.add_attack > 0 || newEpi.add_attack > 0)
        {
            addList.Add(new KeyValuePair<string, Vector2>(LanguageMgr.Instance.GetText("DLGENHANCE_168", "攻击"), new Vector2(oldEpi.add_attack, newEpi.add_attack)));
        }

        if (oldEpi.add_defend > 0 || newEpi.add_defend > 0)
        {
            addList.Add(new KeyValuePair<string, Vector2>(LanguageMgr.Instance.GetText("DLGENHANCE_169", "防御"), new Vector2(oldEpi.add_defend, newEpi.add_defend)));
        }

        if (oldEpi.add_agi > 0 || newEpi.add_agi > 0)
        {
            addList.Add(new KeyValuePair<string, Vector2>(LanguageMgr.Instance.GetText("DLGENHANCE_170", "兵器"), new Vector2(oldEpi.add_agi, newEpi.add_agi)));
        }

        if (oldEpi.add_str > 0 || newEpi.add_str > 0)
        {
            addList.Add(new KeyValuePair<string, Vector2>(LanguageMgr.Instance.GetText("DLGENHANCE_171", "外功"), new Vector2(oldEpi.add_str, newEpi.add_str)));
        }

        if (oldEpi.add_mag > 0 || newEpi.add_mag > 0)
        {
            addList.Add(new KeyValuePair<string, Vector2>(LanguageMgr.Instance.GetText("DLGENHANCE_172", "内功"), new Vector2(oldEpi.add_mag, newEpi.add_mag)));
        }

        if (oldEpi.add_hp_percent > 0 || newEpi.add_hp_percent > 0)
        {
            // Percent stats are divided by 100 before display; a stored 250 shows as 2.5%.
            percentList.Add(new KeyValuePair<string, Vector2>(LanguageMgr.Instance.GetText("", "气血"), new Vector2(oldEpi.add_hp_percent / 100.0f, newEpi.add_hp_percent / 100.0f)));
        }

        if (oldEpi.add_attack_percent > 0 || newEpi.add_attack_percent > 0)
        {
            percentList.Add(new KeyValuePair<string, Vector2>(LanguageMgr.Instance.GetText("", "攻击"), new Vector2(oldEpi.add_attack_percent / 100.0f, newEpi.add_attack_percent / 100.0f)));
        }

        if (oldEpi.add_defend_percent > 0 || newEpi.add_defend_percent > 0)
        {
            percentList.Add(new KeyValuePair<string, Vector2>(LanguageMgr.Instance.GetText("", "防御"), new Vector2(oldEpi.add_defend_percent / 100.0f, newEpi.add_defend_percent / 100.0f)));
        }

        if (oldEpi.add_agi_percent > 0 || newEpi.add_agi_percent > 0)
        {
            percentList.Add(new KeyValuePair<string, Vector2>(LanguageMgr.Instance.GetText("", "兵器"), new Vector2(oldEpi.add_agi_percent / 100.0f, newEpi.add_agi_percent / 100.0f)));
        }

        if (oldEpi.add_str_percent > 0 || newEpi.add_str_percent > 0)
        {
            percentList.Add(new KeyValuePair<string, Vector2>(LanguageMgr.Instance.GetText("", "外功"), new Vector2(oldEpi.add_str_percent / 100.0f, newEpi.add_str_percent / 100.0f)));
        }

        if (oldEpi.add_mag_percent > 0 || newEpi.add_mag_percent > 0)
        {
            percentList.Add(new KeyValuePair<string, Vector2>(LanguageMgr.Instance.GetText("", "内功"), new Vector2(oldEpi.add_mag_percent / 100.0f, newEpi.add_mag_percent / 100.0f)));
        }

        // Old rows are cleared first so repeated SetData calls do not stack tables.
        GameObjectUtil.ClearChildren(tfPropContent);

        //战力单独考虑
        GameObject propItem = GameObjectUtil.CreateItem(goProp, tfPropContent);
        // The combat power row is added even when both scores are zero.
        SetPropAdd(propItem, LanguageMgr.Instance.GetText("todo", "战力"), oldEpi.score, newEpi.score);

        foreach (var kv in addList)
        {
            propItem = GameObjectUtil.CreateItem(goProp, tfPropContent);
            SetPropAdd(propItem, kv.Key, (int)kv.Value.x, (int)kv.Value.y);
        }

        foreach (var kv in percentList)
        {
            propItem = GameObjectUtil.CreateItem(goProp, tfPropContent);
            SetPropPercent(propItem, kv.Key, kv.Value.x, kv.Value.y);
        }
    }

    private void SetPropAdd(GameObject propItem, string name, int oldVal, int newVal)
    {
        propItem.transform.Find("NameTxt").GetComponent<Text>().text = name;
        propItem.transform.Find("OldValTxt").GetComponent<Text>().text = oldVal.ToString();
        propItem.transform.Find("NewValTxt").GetComponent<Text>().text = newVal.ToString();
    }

    private void SetPropPercent(GameObject propItem, string name, float oldVal, float newVal)
    {
        propItem.transform.Find("NameTxt").GetComponent<Text>().text = name;
        // Appends a percent sign to the value that was already divided by 100.
        propItem.transform.Find("OldValTxt").GetComponent<Text>().text = oldVal.ToString() + '%';
        propItem.transform.Find("NewValTxt").GetComponent<Text>().text = newVal.ToString() + '%';
    }
}

///物品进阶界面
public class ItemRankUpTipDlg : MonoBehaviour
{
}
