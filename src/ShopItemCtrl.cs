/*
 * Shows one shop entry and buys it after confirmation. Clicking a sold out entry does nothing. An
 * item reward opens the equipment info dialog for item type 100 and the item info dialog for any
 * other type, each with a buy callback. Non-item rewards ask OK/Cancel instead. Every path ends in
 * Buy, which sends request 3501 with the entry id and redraws on success.
 */
using Game.Config;
using DraroTia;
using Swift;
using Swift.Lib;
using Swift.Server;
using UnityEngine;
using UnityEngine.UI;

public class ShopItemCtrl : MonoBehaviour
{
    private Transform itemPoint;
    private BonusCtrl itemCtrl;
    private Image icon;
    private Text numTxt;
    private GameObject sellOutOb;

    private DraroTia.ShopData data;

    void Awake()
    {
        UICtrlPair uiPair = GetComponent<UICtrlPair>();
        icon = uiPair.GetCtrlComponent<Image>("Icon");
        numTxt = uiPair.GetCtrlComponent<Text>("Num");
        sellOutOb = uiPair.GetCtrl("Soldout");
        itemPoint = uiPair.GetCtrlComponent<Transform>("BonusPoint");
        GameObject itemPrefab = Resources.Load<GameObject>("Prefabs/Ctrl/BonusItem");
        GameObject ret = GameObjectUtil.CreateItem(itemPrefab, itemPoint);
        // The reward cell is created once and refilled on each Refresh.
        itemCtrl = ret.GetComponent<BonusCtrl>();

        uiPair.GetCtrlComponent<Button>("btn").onClick.AddListener(OnItemClick);
    }

    public void SetData(DraroTia.ShopData data)
    {
        this.data = data;
        Refresh();
    }

    // 刷新价格
    public void RefreshPrice()
    {
        string ret = CostMgr.Instance.Check(PlayerMgr.Instance.Player, data.Info.cost_type, data.Info.cost_num);
        // An empty string from the cost check means the player can afford the entry: the price
        // shows white, otherwise red.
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
        itemCtrl.SetData(data.Item);
        icon.sprite = IconMgr.GetBonus(data.Info.cost_type.ToString());
        sellOutOb.SetActive(data.SellOut);
        RefreshPrice();
    }

    private void Buy()
    {
        Dbase dbase = new Dbase();
        dbase.Add("id", data.Info.id);

        GameSession.Instance.SendAsyn(3501, dbase,
            delegate (Dbase res)
            {
                // On failure the server's description is shown and nothing is redrawn.
                if (!RpcResponseUtil.IsSuccessAll(res))
                {
                    MsgBoxMgr.Instance.ShowTipMessage(RpcResponseUtil.Desc(res));
                    return;
                }

                // Redraws from the same stored entry object; no fresh copy is fetched here.
                Refresh();
            });
    }

    private void OnItemClick()
    {
        if (data.SellOut)
        {
            return;
        }

        int bonusType = data.Item.QueryInt("type");
        if (bonusType == BonusType.Item)
        {
            int itemId = data.Item.QueryInt("para");
            ItemInfo itemInfo = ConfigMgr.Instance.GetItemInfo(itemId);

            // Type 100 goes to the equipment dialog. Both dialog callbacks hide their dialog
            // before calling Buy.
            if (itemInfo.type == 100)
            {
                GameObject dlgInfo = DlgMgr.Instance.ShowDlg("CommonInfo/DlgEquipInfo", DlgGroup.Middle);
                DlgEquipInfo dlgCtrl = dlgInfo.GetComponent<DlgEquipInfo>();
                dlgCtrl.SetData_Tmp(itemId, string.Empty, true, delegate (int i, string s)
                {
                    DlgMgr.Instance.HideDlg("CommonInfo/DlgEquipInfo");
                    Buy();
                }, true);
            }
            else
            {
                GameObject dlgInfo = DlgMgr.Instance.ShowDlg("CommonInfo/DlgItemInfo", DlgGroup.Middle);
                DlgItemInfo dlgCtrl = dlgInfo.GetComponent<DlgItemInfo>();
                // The item dialog also receives the reward's num field.
                dlgCtrl.SetData_Buy(itemId, string.Empty, data.Item.QueryInt("num"), delegate (int i, string s)
                {
                    DlgMgr.Instance.HideDlg("CommonInfo/DlgItemInfo");
                    Buy();
                });
            }
        }
        else
        {
            MsgBoxMgr.Instance.ShowOKCancelMessage(LanguageMgr.Instance.GetText("SHOPITEMCTRL_106", "提示"), LanguageMgr.Instance.GetText("SHOPITEMCTRL_106_1", "你确定要购买吗？"), delegate
            {
                Buy();
            });
        }
    }
}
