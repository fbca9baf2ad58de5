/*
 * Shows the result of a single lottery draw in one BonusItem, created under Content in Awake.
 * SetData accepts only a list with exactly one entry. It marks the entry as highlighted when it is
 * a hero whose config rank is 5. The back button and a click on BG both just hide the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Swift.Lib;
using DraroTia;
using Game.Config;

public class LotteryOnePanel : MonoBehaviour
{
    BonusCtrl bonusCtrl;

    void Awake()
    {
        var ccp = this.GetComponent<UICtrlPair>();

        var bonusPrefab = Resources.Load<GameObject>("Prefabs/Ctrl/BonusItem");
        var bonusContent = ccp.GetCtrlComponent<Transform>("Content");
        var go = GameObjectUtil.CreateItem(bonusPrefab, bonusContent);

        bonusCtrl = go.GetComponent<BonusCtrl>();
        ccp.GetCtrlComponent<Button>("BackBtn").onClick.AddListener(() =>
        {
            this.gameObject.SetActive(false);
        });
        EventTriggerListener.Get(ccp.GetCtrl("BG")).onPointerClick.AddListener((PointerEventData d) =>
        {
            this.gameObject.SetActive(false);
        });
    }
    public void SetData(List<Dbase> bonusLst)
    {
        // A null list, or any count other than one, leaves the previous display unchanged.
        if (bonusLst == null || bonusLst.Count != 1)
        {
            return;
        }

        var bonusDb = bonusLst[0];

        var type = bonusDb.QueryInt("type");
        var num = bonusDb.QueryInt("num");
        var para = bonusDb.QueryInt("para");
        var highlight = false;
        if (type == BonusType.Hero)
        {
            var heroInfo = ConfigMgr.Instance.GetHeroInfo(para);
            // A hero id with no config entry stays unhighlighted.
            highlight = heroInfo != null && heroInfo.rank == 5;
        }

        if (highlight)
        {
            this.bonusCtrl.SetData(type, num, para, bonusDb.QueryString("token"), HeroItemState.Highlight);
        }
        else
        {
            this.bonusCtrl.SetData(type, num, para, bonusDb.QueryString("token"), HeroItemState.Normal);
        }
    }

}
