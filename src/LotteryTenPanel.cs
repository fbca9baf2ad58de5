/*
 * Shows a ten-draw lottery result in ten BonusItem slots and lets the player draw ten again. Awake
 * creates one BonusItem under each control named "1" to "10". SetData stores the pool type, writes
 * the cost and fills every slot, highlighting rank-5 heroes. OnTenBtn sends a new ten-draw request
 * for the stored type and feeds the response back into SetData.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Swift.Lib;
using Swift.Server;
using DraroTia;
using Game.Config;

public class LotteryTenPanel : MonoBehaviour
{
    BonusCtrl[] bonusCtrls;
    Text costTxt;

    /// <summary>
    /// The pool type is used both for the cost label and for repeat requests from OnTenBtn.
    /// </summary>
    int type;
    void Awake()
    {
        var ccp = this.GetComponent<UICtrlPair>();

        costTxt = ccp.GetCtrlComponent<Text>("CostTxt");

        this.bonusCtrls = new BonusCtrl[10];

        var bonusPrefab = Resources.Load<GameObject>("Prefabs/Ctrl/BonusItem");

        for (int i = 1; i <= 10;i++ )
        {
            var bonusContent = ccp.GetCtrlComponent<Transform>(i.ToString());
            var go = GameObjectUtil.CreateItem(bonusPrefab, bonusContent);
            // Slot control names are 1-based, while the array is 0-based.
            this.bonusCtrls[i-1] = go.GetComponent<BonusCtrl>();
        }
        ccp.GetCtrlComponent<Button>("TenBtn").onClick.AddListener(OnTenBtn);
        ccp.GetCtrlComponent<Button>("BackBtn").onClick.AddListener(OnBackBtn);
    }
    public void SetData(int type,List<Swift.Lib.Dbase> bonusLst)
    {
        // The type is stored before the list is checked, so a rejected list still changes the type
        // OnTenBtn will send.
        this.type = type;
        // Anything other than exactly ten entries leaves the slots and the cost label unchanged.
        if (bonusLst == null || bonusLst.Count != 10)
        {
            return;
        }

        // Type 0 shows LotteryTenCost; every other type shows LotteryCampTenCost.
        costTxt.text = (type == 0) ? (GlobalConst.LotteryTenCost).ToString() : (GlobalConst.LotteryCampTenCost).ToString();
        for (int i = 0; i<10; i++)
        {
            var bonusDb = bonusLst[i];

            var btype = bonusDb.QueryInt("type");
            var num = bonusDb.QueryInt("num");
            var para = bonusDb.QueryInt("para");
            var highlight = false;
            if (btype == BonusType.Hero)
            {
                var heroInfo = ConfigMgr.Instance.GetHeroInfo(para);
                highlight = heroInfo != null && heroInfo.rank == 5;
            }

            if (highlight)
            {
                this.bonusCtrls[i].SetData(btype, num, para, bonusDb.QueryString("token"), HeroItemState.Highlight);
            }
            else
            {
                this.bonusCtrls[i].SetData(btype, num, para, bonusDb.QueryString("token"), HeroItemState.Normal);
            }
        }
    }

    void OnTenBtn()
    {
        Dbase args = new Dbase();
        args.Add("type", this.type);
        // Times is fixed at 10 to match the ten slots, since SetData ignores a reply of any other
        // length.
        args.Add("times", 10);
        args.Add("costType", 1);

        GameSession.Instance.SendAsyn(3001, args, delegate(Dbase res)
        {
            if (!RpcResponseUtil.IsSuccessAll(res))
            {
                MsgBoxMgr.Instance.ShowTipMessage(RpcResponseUtil.Desc(res));
                return;
            }

            List<Dbase> bonusLst = res.QueryDbaseList("bonusLst");

            this.SetData(type, bonusLst);
        });
    }
    void OnBackBtn()
    {
        this.gameObject.SetActive(false);
    }
}
