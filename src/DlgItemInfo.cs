/*
 * Item detail popup with three entry points. SetData_Info only shows the item; SetData_Use adds
 * use, batch-use and drop buttons; SetData_Buy adds a buy button and a count. All three go through
 * Show, which stores the id and token that the button handlers pass on and fills the name and
 * description from the item config. Show then draws either a template icon by id and count or an
 * owned item by token.
 */
using System;
using Game.Config;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 物品信息（CommonInfo/DlgItemInfo）：查看，或使用、批量使用、丢弃，或购买
/// </summary>
public class DlgItemInfo : MonoBehaviour
{
    StuffItemCtrl icon;
    Text txtName;
    Text txtDesc;
    Button btnUse;
    Button btnBatchUse;
    Button btnDrop;
    Button btnBuy;

    int id;
    string token;
    Action<int, string> onUse;
    Action<int, string> onBatchUse;
    Action<string> onDrop;
    Action<int, string> onBuy;

    void Awake()
    {
        var p = GetComponent<UICtrlPair>();
        icon = p.GetCtrlComponent<StuffItemCtrl>("icon");
        txtName = p.GetCtrlComponent<Text>("name");
        txtDesc = p.GetCtrlComponent<Text>("desc");
        btnUse = p.GetCtrlComponent<Button>("btnuse");
        btnBatchUse = p.GetCtrlComponent<Button>("btnbatchuse");
        btnDrop = p.GetCtrlComponent<Button>("btndrop");
        btnBuy = p.GetCtrlComponent<Button>("btnbuy");

        // The handlers read id, token and the callbacks at click time, so they act on whatever the
        // latest SetData call stored. Each visible button's callback was set by that same call.
        btnUse.onClick.AddListener(() => onUse(id, token));
        btnBatchUse.onClick.AddListener(() => onBatchUse(id, token));
        btnDrop.onClick.AddListener(() => onDrop(token));
        btnBuy.onClick.AddListener(() => onBuy(id, token));
        // Closing only hides the popup, so the same object and its stored data are reused by the
        // next SetData.
        p.GetCtrlComponent<Button>("btnclose").onClick.AddListener(() => gameObject.SetActive(false));
    }

    public void SetData_Info(int itemId, string itemtag)
    {
        // The info view always shows a count of 1.
        Show(itemId, itemtag, 1, false, false);
    }

    public void SetData_Use(int itemId, string itemtag, Action<int, string> use, Action<int, string> batchUse, Action<string> drop)
    {
        onUse = use;
        onBatchUse = batchUse;
        onDrop = drop;
        Show(itemId, itemtag, 1, true, false);
    }

    public void SetData_Buy(int itemId, string itemtag, int num, Action<int, string> buy)
    {
        onBuy = buy;
        Show(itemId, itemtag, num, false, true);
    }

    /// <summary>
    /// 使用后刷新数量
    /// </summary>
    public void RefreshData_Ins(string itemtag)
    {
        // Stores the new token so later buttons act on it, and redraws the icon by token; the name
        // and description stay as they were.
        token = itemtag;
        icon.SetData_Ins(token, null, true);
    }

    void Show(int itemId, string itemtag, int num, bool canUse, bool canBuy)
    {
        id = itemId;
        token = itemtag;
        ItemInfo info = ConfigMgr.Instance.GetItemInfo(id);
        txtName.text = info.name;
        txtDesc.text = info.desc;
        // With no token the icon is drawn from id and num; with a token it comes from that
        // instance, and num is not used.
        if (string.IsNullOrEmpty(token))
        {
            icon.SetData_Tmp(id, num);
        }
        else
        {
            icon.SetData_Ins(token, null, true);
        }
        btnUse.gameObject.SetActive(canUse);
        btnBatchUse.gameObject.SetActive(canUse);
        btnDrop.gameObject.SetActive(canUse);
        btnBuy.gameObject.SetActive(canBuy);
    }
}
