/*
 * Fills a pop-up list with one BonusCtrl item per entry of a bonus list and shows a tip line above
 * it. Clicking the BG control hides the whole dialog. SetData uses the references that Awake
 * resolves, so Awake must run first.
 */
using Game.Config;
using Swift.Lib;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BonusDlg : MonoBehaviour
{
    Text tipTxt;

    GameObject itemPrefab;
    Transform contentTrans;
    Text failTxt;
    Text titleTxt;

    void Awake()
    {
        UICtrlPair uICtrlPair = GetComponent<UICtrlPair>();
        tipTxt = uICtrlPair.GetCtrlComponent<Text>("TipTxt");
        contentTrans = uICtrlPair.GetCtrlComponent<Transform>("Lst");
        // The item prefab is loaded by resource path once and then cloned once per bonus entry.
        itemPrefab = Resources.Load<GameObject>("Prefabs/Ctrl/BonusItem");
        failTxt = uICtrlPair.GetCtrlComponent<Text>("FailTxt");
        titleTxt = uICtrlPair.GetCtrlComponent<Text>("TitleTxt");

        EventTriggerListener.Get(uICtrlPair.GetCtrl("BG")).onPointerClick.AddListener((PointerEventData eventData) =>
        {
            gameObject.SetActive(false);
        });
    }

    public void SetData(List<Dbase> bonusLst, string tip = "", bool showFail = false)
    {
        tipTxt.text = tip;
        // The fail text and the title are exclusive: showFail shows one and hides the other.
        failTxt.gameObject.SetActive(showFail);
        titleTxt.gameObject.SetActive(!showFail);
        // Items from the previous call are removed first, so each call shows only the new list.
        GameObjectUtil.ClearChildren(contentTrans);

        for (int i = 0; i < bonusLst.Count; i++)
        {
            var v = bonusLst[i];
            GameObject goItem = GameObjectUtil.CreateItem(itemPrefab, contentTrans);
            BonusCtrl bonusCtrl = goItem.GetComponent<BonusCtrl>();
            bonusCtrl.SetData(v);
        }
    }
}
