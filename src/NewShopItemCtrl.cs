/*
 * Shows one shop entry with its reward item, tinted name, price and buy button, and runs the
 * purchase. SetData stores the entry and redraws it. RefreshPrice can also be called alone to
 * recolor the price after the player's currency changes. Buying sends request 3501 with the entry
 * id. On success it shows the reward text, swaps in the player's current copy of the entry from
 * the same shop page, redraws, and triggers red point group 2.
 */
using Game.Config;
using DraroTia;
using DraroTia.Business;
using Swift;
using Swift.Lib;
using Swift.Server;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewShopItemCtrl : MonoBehaviour
{
    private Transform itemPoint;
    private BonusCtrl itemCtrl;
    private Image icon;
    private Text numTxt;
    private Text itemTxt;
    private Button btnBuy;
    private GameObject sellOutOb;

    private DraroTia.ShopData data;

    void Awake()
    {
        UICtrlPair uiPair = GetComponent<UICtrlPair>();
        icon = uiPair.GetCtrlComponent<Image>("Icon");
        numTxt = uiPair.GetCtrlComponent<Text>("Num");
        sellOutOb = uiPair.GetCtrl("Soldout");
        itemPoint = uiPair.GetCtrlComponent<Transform>("BonusPoint");
        btnBuy = uiPair.GetCtrlComponent<Button>("btnBuy");
        itemTxt = uiPair.GetCtrlComponent<Text>("itemTxt");

        GameObject itemPrefab = Resources.Load<GameObject>("Prefabs/Ctrl/BonusItem");
        // The reward cell is created once here and refilled by each Refresh.
        GameObject ret = GameObjectUtil.CreateItem(itemPrefab, itemPoint);

        itemCtrl = ret.GetComponent<BonusCtrl>();
        btnBuy.onClick.AddListener(OnBtnBuy);
    }

    public void SetData(DraroTia.ShopData data)
    {
        this.data = data;
        Refresh();
    }

    public void RefreshPrice()
    {
        string ret = CostMgr.Instance.Check(PlayerMgr.Instance.Player, data.Info.cost_type, data.Info.cost_num);
        // An empty result from the cost check means the player can pay: the price is white then,
        // red otherwise.
        if (string.IsNullOrEmpty(ret))
        {
            numTxt.text = string.Format("<color=white>{0}</color>", data.Info.cost_num);
        }
        else
        {
            numTxt.text = string.Format("<color=red>{0}</color>", data.Info.cost_num);
        }
    }

    // 刷新数据
    private void Refresh()
    {
        ShowName();
        itemCtrl.SetData(data.Item);
        icon.sprite = IconMgr.GetBonus(data.Info.cost_type.ToString());
        sellOutOb.SetActive(data.SellOut);
        // A sold out entry hides the buy button and shows the sold out marker instead.
        btnBuy.gameObject.SetActive(!data.SellOut);
        RefreshPrice();
    }

    private void ShowName()
    {
        Dbase item = data.Item;
        int type = item.QueryInt("type");
        int para = item.QueryInt("para");
        // Non-item rewards show only their type name. Items get their own name, tinted with the
        // rank's hex color when both the item and rank configs are found.
        itemTxt.text = BonusType.GetBonusName(type);

        // 带品质色
        if (type == BonusType.Item)
        {
            int itemId = para;
            ItemInfo iInfo = ConfigMgr.Instance.GetItemInfo(itemId);
            if (iInfo != null)
            {
                RankInfo rankInfo = ConfigMgr.Instance.GetRankInfo(iInfo.rank);
                if (rankInfo != null)
                {
                    itemTxt.text = string.Format("<color=#{0}>{1}</color>", rankInfo.color, iInfo.name);
                }
            }
            return;
        }
    }

    private void OnBtnBuy()
    {
        // When the player's bag is full, the purchase is refused before any request is sent.
        if (PlayerMgr.Instance.Player.StuffMgr.IsFull())
        {
            MsgBoxMgr.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("todo", "背包容量已达上限，无法购买！"));
            return;
        }

        Dbase d = new Dbase();
        d.Add("id", data.Info.id);

        List<Dbase> lst = new List<Dbase>();
        // The list captures the reward now, so the success tip describes what was bought even
        // though data may be replaced afterwards.
        lst.Add(data.Item);

        GameSession.Instance.SendAsyn(3501, d,
            delegate (Dbase res)
            {
                if (!RpcResponseUtil.IsSuccessAll(res))
                {
                    MsgBoxMgr.Instance.ShowTipMessage(RpcResponseUtil.Desc(res));
                    return;
                }

                MsgBoxMgr.Instance.ShowTipMessage(bnRewardHelper.GetRewardStr(lst));

                Container lstshop = PlayerMgr.Instance.Player.GetShop(data.Info.page);
                // The entry is looked up by its id string. If it is not found, the old data is
                // redrawn.
                DraroTia.ShopData sp = (DraroTia.ShopData)lstshop.Query(data.Info.id.ToString());

                if (sp != null)
                {
                    data = sp;
                }
                Refresh();
                RedPointMgr.Instance.Perform(2, null);
            });
    }
}
