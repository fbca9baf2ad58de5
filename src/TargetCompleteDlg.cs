using Game;
using Game.Config;
using DraroTia.Business;
using DraroTia;
using Newtonsoft.Json;
using Swift;
using Swift.Lib;
using Swift.Server;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

#if SLUA_SUPPORT
using UObject = UnityEngine.Object;
using Hashtable = System.Collections.Hashtable;
#else
#endif



public class TargetCompleteDlg : MonoBehaviour
{
    Text txtTitle;
    Text txtLst;
    Text txtTip;
    Image targetIcon;
    Image targetIconFrame;
    Image oldIcon;
    Image oldIconFrame;
    GameObject itemPrefab;
    Transform contentTrans;

    void Awake()
    {
        UICtrlPair rCtrlPair = GetComponent<UICtrlPair>();
        txtTitle = rCtrlPair.GetCtrlComponent<Text>("Title");
        txtLst = rCtrlPair.GetCtrlComponent<Text>("txtLst");
        txtTip = rCtrlPair.GetCtrlComponent<Text>("Tip");
        targetIcon = rCtrlPair.GetCtrlComponent<Image>("Icon");
        targetIconFrame = rCtrlPair.GetCtrlComponent<Image>("newColor");
        oldIcon = rCtrlPair.GetCtrlComponent<Image>("oldIcon");
        oldIconFrame = rCtrlPair.GetCtrlComponent<Image>("oldColor");
        contentTrans = rCtrlPair.GetCtrlComponent<Transform>("Lst");
        itemPrefab = rCtrlPair.GetCtrlComponent<Transform>("Item").gameObject;

        EventTriggerListener.Get(rCtrlPair.GetCtrl("BG")).onPointerClick.AddListener(d =>
        {
            gameObject.SetActive(false);
        });
    }

    public void SetData(List<Dbase> bonusLst, int oldLevel, int oldRank, bool showFail = false)
    {
        txtTitle.text = LanguageMgr.Instance.GetText("TargetCompleteDlg_1", "进阶成功");
        txtLst.text = LanguageMgr.Instance.GetText("TargetCompleteDlg_2", "获得奖励：");
        txtTip.text = LanguageMgr.Instance.GetText("TargetCompleteDlg_3", "点击屏幕继续");

        int targetLevel = bnCommonHelper.GetPlayerTargetInfo(PlayerMgr.Instance.Player).icon;
        int targetRank = bnCommonHelper.GetPlayerTargetInfo(PlayerMgr.Instance.Player).rank;
        targetIcon.sprite = IconMgr.GetTarget(targetLevel.ToString());
        oldIcon.sprite = IconMgr.GetTarget(oldLevel.ToString());
        targetIconFrame.sprite = IconMgr.GetComFrame(targetRank.ToString());
        oldIconFrame.sprite = IconMgr.GetComFrame(oldRank.ToString());

        GameObjectUtil.ClearChildren(contentTrans);
        for (int i = 0; i < bonusLst.Count; i++)
        {
            Dbase dbase = bonusLst[i];
            GameObject rawdItem = GameObjectUtil.CreateItem(itemPrefab, contentTrans);
            rawdItem.GetComponent<BonusCtrl>().SetData(dbase);
        }
    }
}
