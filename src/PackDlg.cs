/*
 * Shows the player's inventory as a grid of StuffItemCtrl rows, with All, Items and Equipment
 * filters, a capacity label and per-item red points. LoadStuffList filters and sorts the stuff in
 * StuffMgr, then a coroutine creates rows 30 per frame. CurFilter decides which rows stay visible,
 * both for rows already built and for rows created later. Clicking a row opens an equipment or
 * item info dialog; use, batch use and drop go to the server, and their callbacks close or refresh
 * that dialog and then refresh one row, remove it, or rebuild the whole list. Player data syncs
 * for Stuff objects also trigger a rebuild while the panel is active.
 */
using Game.Config;
using DraroTia;
using DraroTia;
using Swift;
using Swift.Lib;
using Swift.Server;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PackDlg : MonoBehaviour
{
    private Transform tfContainer;
    private Toggle tgItems;
    private Toggle tgEquip;
    private Toggle tgAll;
    private Button btnBack;
    private Button btnBatchCompose;
    private Text txtCapacity;

    /// <summary>
    /// Controls for the rows currently built, in creation order; the list is cleared together with
    /// the container's children so the two stay in step.
    /// </summary>
    List<StuffItemCtrl> lstItems;

    /// <summary>
    /// Item types to show, where 0 means every type. It stays null until a filter is first chosen,
    /// and AddItem leaves rows visible in that case.
    /// </summary>
    List<int> CurFilter;

    void Awake()
    {
        UICtrlPair ctrlPair = this.GetComponent<UICtrlPair>();

        tfContainer = ctrlPair.GetCtrlComponent<Transform>("tfContainer");
        tgItems = ctrlPair.GetCtrlComponent<Toggle>("tgItems");
        tgEquip = ctrlPair.GetCtrlComponent<Toggle>("tgEquip");
        tgAll = ctrlPair.GetCtrlComponent<Toggle>("tgAll");
        btnBack = ctrlPair.GetCtrlComponent<Button>("btnBack");
        btnBatchCompose = ctrlPair.GetCtrlComponent<Button>("btnBatchCompose");
        txtCapacity = ctrlPair.GetCtrlComponent<Text>("txtCapacity");

        btnBack.onClick.AddListener(OnBtnBack);
        
        lstItems = new List<StuffItemCtrl>();

        tgAll.onValueChanged.AddListener(OnTgAllClick);
        tgItems.onValueChanged.AddListener(OnTgItemsClick);
        tgEquip.onValueChanged.AddListener(OnTgEquipClick);

        JumpRegister();
        RedPointMgr.Instance.Register(@"PackDlg", this.transform);
        // Keyed by instance id so OnDestroy unregisters the same handler.
        IDirtyObject.RegisterSyncRoutine(EmDBSyncType.T_PLAYER_DATA, GetInstanceID().ToString(), OnSyncPlayerData);
    }

    void OnDestroy()
    {
        IDirtyObject.UnregisterSyncRoutine(EmDBSyncType.T_PLAYER_DATA, GetInstanceID().ToString());
    }

    // 物品增删后刷新背包
    void OnSyncPlayerData(IDirtyObject d, Dbase db, Dbase dirtyFields)
    {
        if (!gameObject.activeSelf || !(d is Stuff))
            return;

        // A rebuild happens when the item's token changed or the item can no longer be found in
        // StuffMgr, as after it is used up; other field changes leave the rows as they are.
        if (dirtyFields.ContainsKey("token") || PlayerMgr.Instance.Player.StuffMgr.Query(((Stuff)d).Index) == null)
        {
            LoadStuffList();
            LoadBagCapacity();
        }
    }

    public void SetData()
    {
        LoadStuffList();
        // Unity Toggles raise onValueChanged only on an actual change, so this triggers
        // OnTgAllClick, and with it a second rebuild using the all-types filter, only when tgAll
        // was off.
        tgAll.isOn = true;
        LoadBagCapacity();
        // 重新计算
        RedPointMgr.Instance.Perform(RedPointType.Stuff);//触发式
    }

    void JumpRegister()
    {
        // Each jump target only turns a toggle on; that toggle's listener then applies the
        // matching filter.
        JumpMgr.Instance.Register((int)JumpTpye.BagItemlistAll, () =>
        {
            tgAll.isOn = true;
        });
        JumpMgr.Instance.Register((int)JumpTpye.BagItemlistItem, () =>
        {
            tgItems.isOn = true;
        });
        JumpMgr.Instance.Register((int)JumpTpye.BagItemlistEquip, () =>
        {
            tgEquip.isOn = true;
        });
    }

    void LoadStuffList()
    {
        lstItems.Clear();
        GameObjectUtil.ClearChildren(tfContainer);

        List<Stuff> lstOrder = new List<Stuff>();
        foreach (Stuff s in PlayerMgr.Instance.Player.StuffMgr.Values)
        {
            // Used items, empty stacks and items whose config type is 101 are left out of the bag.
            if (s.Used)
            {
                continue;
            }
            if (s.Count == 0)
            {
                continue;
            }
            if (s.stInfo.type == 101)
            {
                continue;
            }
            lstOrder.Add(s);
        }
        lstOrder.Sort(Sort);

        // Stopping earlier loaders keeps a half-finished load from adding rows from an old list
        // into the freshly cleared container.
        StopAllCoroutines();
        StartCoroutine(LoadStuff(lstOrder));
    }

    void LoadBagCapacity()
    {
        int capacity=PlayerMgr.Instance.Player.StuffMgr.BagCount();
        // Counts of 300 or more are drawn in red, for example 300/300.
        if(capacity<300)
        {
            txtCapacity.text = string.Format("{0}/{1}", capacity, 300);
        }
        else
        {
            txtCapacity.text = string.Format(@"<color=red>{0}/{1}</color>", capacity, 300);
        }
    }
    IEnumerator LoadStuff(List<Stuff> lst)
    {
        int beginIndex = 0;
        int lastIndex = 0;

        // Rows are built in batches of 30, with a wait for end of frame between batches; 75 items
        // give batches of 30, 30 and 15 over three frames. Unity runs a coroutine up to its first
        // yield inside StartCoroutine, so the first batch exists when LoadStuffList returns.
        while (beginIndex < lst.Count)
        {
            lastIndex = Math.Min(beginIndex + 30, lst.Count);
            for (int i = beginIndex; i < lastIndex; i++)
            {
                AddItem(lst[i]);
            }
            beginIndex = lastIndex;
            yield return new WaitForEndOfFrame();
        }
    }

    int Sort(Stuff a, Stuff b)
    {
        // Orders by the config sort value, then by id when sort values are equal, so rebuilds keep
        // a stable order.
        int val=a.stInfo.sort.CompareTo(b.stInfo.sort);
        if(val==0)
        {
            val = a.id.CompareTo(b.id);
        }
        return val;
    }

    void AddItem(Stuff st)
    {
        GameObject go = DlgMgr.Instance.LoadDlg("Ctrl/StuffItem",tfContainer);
        StuffItemCtrl goCtrl= go.GetComponent<StuffItemCtrl>();
        if(goCtrl!=null)
        {
            goCtrl.SetData_Ins(st.Token, OnItemClick, true, true);

            Dbase _args = new Dbase();
            _args.Add("token", st.Token);
            // The red point of a new row shows the Stuff_New check for this token.
            goCtrl.SetRedPoint(RedPointMgr.Instance.Perform(RedPointType.Stuff_New,_args));
            lstItems.Add(goCtrl);

            // Rows built in later frames take the current filter here, because ShowItemList's own
            // pass only sees the rows that exist at that moment.
            if (CurFilter != null)
            {
                ItemInfo info = ConfigMgr.Instance.GetItemInfo(goCtrl.stuffID);
                if (info != null)
                {
                    go.SetActive(CurFilter.Contains(0) || CurFilter.Contains(info.type));
                }
            }
        }
    }

    void OnItemClick(StuffItemCtrl ctrl)
    {
        ItemInfo itemInfo = ConfigMgr.Instance.GetItemInfo(ctrl.stuffID);
        // Type 100 matches the equipment filter and opens the equipment dialog, whose compose
        // action leads to OnComposeItem. All other types open the item dialog with use, batch use
        // and drop.
        if (itemInfo.type == 100)
        {
            GameObject dlgGo = DlgMgr.Instance.ShowDlg("CommonInfo/DlgEquipInfo", DlgGroup.Middle);
            DlgEquipInfo dlg = dlgGo.GetComponent<DlgEquipInfo>();
            if (dlg != null)
            {
                dlg.SetData(ctrl.stuffToken);
                dlg.OnComposeEvent = OnComposeItem;
            }
        }
        else
        {
            GameObject dlgGo = DlgMgr.Instance.ShowDlg("CommonInfo/DlgItemInfo", DlgGroup.Middle);
            DlgItemInfo dlg = dlgGo.GetComponent<DlgItemInfo>();
            if (dlg != null)
            {
                dlg.SetData_Use(ctrl.stuffID,ctrl.stuffToken, OnUseItem,OnBatchUseItem, OnDropItem);
            }
        }
    }

    void OnUseItem(int id, string itemtag)
    {
        Stuff stuff = (Stuff)PlayerMgr.Instance.Player.StuffMgr.Query(itemtag);
        if (stuff == null)
        {
            return;
        }

        // Both use paths check CanUse locally first and show the not-enough tip instead of sending
        // a request.
        if (!stuff.CanUse())
        {
            SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("PACKDLG_147", "数量不足"));
            return;
        }

        Dbase _args = new Dbase();
        _args.Add("token", itemtag);
        GameSession.Instance.SendAsyn(3350, _args, OnUse_Callback);
    }

    void OnBatchUseItem(int id, string itemtag)
    {
        Stuff stuff = (Stuff)PlayerMgr.Instance.Player.StuffMgr.Query(itemtag);
        if (stuff == null)
        {
            return;
        }

        if (!stuff.CanUse())
        {
            SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("PACKDLG_161", "数量不足"));
            return;
        }

        Dbase _args = new Dbase();
        _args.Add("token", itemtag);
        GameSession.Instance.SendAsyn(3351, _args, OnUse_Callback);
    }

    void OnUse_Callback(Dbase args)
    {
        if (RpcResponseUtil.IsSuccessAll(args))
        {
            List<Dbase> lst = args.QueryDbaseList("result");

            GameObject go = DlgMgr.Instance.ShowDlg("BonusDlg", DlgGroup.Middle);
            BonusDlg dlg = go.GetComponent<BonusDlg>();
            dlg.SetData(lst);


            // A reward of BonusType.Item can add new stacks to the bag, so in that case the whole
            // list is rebuilt instead of a single row being touched.
            bool isExcess = false;
            for (int i = 0; i < lst.Count; i++)
            {
                int type = lst[i].QueryInt("type");
                if (type == BonusType.Item)
                {
                    isExcess = true;
                    break;
                }
            }


            string token = args.QueryString("token");
            Stuff stuff = (Stuff)PlayerMgr.Instance.Player.StuffMgr.Query(token);
            GameObject dlgGo = DlgMgr.Instance.FindDlg("CommonInfo/DlgItemInfo");


            // The dialog and row handling below runs only while the item info dialog is open;
            // otherwise the callback ends after showing the rewards.
            if (dlgGo == null || (!dlgGo.activeSelf))
            {
                return;
            }

            // A null lookup means the used stack is gone, so the dialog closes and its row is
            // removed, unless a full rebuild is already due.
            if (stuff == null)
            {
                dlgGo.SetActive(false);
                if (isExcess)
                {
                    ShowItemList(CurFilter, true);
                }
                else
                {
                    this.RemoveCtrl(token);
                }
                
            }
            else
            {
                // When less than one use's worth remains, for example once 5 and count 3, the
                // dialog closes; otherwise it refreshes for the same token.
                if (stuff.Count < stuff.stInfo.once)
                {
                    //不足一个礼包数值，直接关闭使用界面
                    dlgGo.SetActive(false);
                }
                else
                {
                    DlgItemInfo infoDlg = dlgGo.GetComponent<DlgItemInfo>();
                    infoDlg.RefreshData_Ins(token);
                }

                if (isExcess)
                {
                    ShowItemList(CurFilter, true);
                }
                else
                {
                    this.RefreshCtrl(token);
                }
            }

            this.LoadBagCapacity();
        }
        else
        {
            SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(RpcResponseUtil.Desc(args));
        }
    }

    void RefreshCtrl(string sttoken)
    {
        for (int i = 0; i < lstItems.Count; i++)
        {
            if (lstItems[i].stuffToken == sttoken)
            {
                lstItems[i].RefreshData();

                Stuff stuff = (Stuff)PlayerMgr.Instance.Player.StuffMgr.Query(sttoken);
                // A refreshed row's red point comes from CanUse, while a newly built row uses the
                // Stuff_New check.
                lstItems[i].SetRedPoint(stuff.CanUse());

                break;
            }
        }
    }

    void RemoveCtrl(string sttoken)
    {
        for (int i = 0; i < lstItems.Count; i++)
        {
            if (lstItems[i].stuffToken == sttoken)
            {
                GameObject ctrlGo = lstItems[i].gameObject;
                // The row is removed from lstItems before it is destroyed, so the list never holds
                // destroyed rows; the loop stops at the first matching token.
                lstItems.RemoveAt(i);


                GameObject.Destroy(ctrlGo);
                break;
            }
        }
    }

    void OnDropItem(string itemtag)
    {
        Dbase _args = new Dbase();
        _args.Add("token", itemtag);
        GameSession.Instance.SendAsyn(3352, _args, OnDrop_Callback);
    }

    void OnDrop_Callback(Dbase args)
    {
        if (RpcResponseUtil.IsSuccessAll(args))
        {
            string token = args.QueryString("token");
            Stuff stuff = (Stuff)PlayerMgr.Instance.Player.StuffMgr.Query(token);
            GameObject dlgGo = DlgMgr.Instance.FindDlg("CommonInfo/DlgItemInfo");

            if (dlgGo == null || (!dlgGo.activeSelf))
            {
                return;
            }

            // When the info dialog is open, a successful drop closes it. The row is removed only
            // if the stack no longer exists, so a partly dropped stack keeps its row unchanged.
            dlgGo.SetActive(false);

            if (stuff == null)
            {
                this.RemoveCtrl(token);
            }
        }
        else
        {
            SingleInstance<MsgBoxMgr>.Instance.ShowOKMessage(string.Empty, RpcResponseUtil.Desc(args));
        }
    }


    //===================================================================================
    // 显示 根据筛选的类
    //===================================================================================
    void ShowItemList(List<int> typefilters, bool reload = false)
    {
        // The rebuild comes first; the loop below then filters the first batch, which was built
        // synchronously, and later batches are filtered in AddItem.
        LoadStuffList();
        CurFilter = typefilters;
        ItemInfo info;
        bool isDisplay = true;
        for (int i = 0; i < lstItems.Count; i++)
        {
            info = ConfigMgr.Instance.GetItemInfo(lstItems[i].stuffID);
            if (info == null)
            {
                continue;
            }

            // For example, filter {1,2,3} shows a type 2 item and hides a type 100 one, and filter
            // {0} shows everything. Rows whose config is missing keep their current visibility.
            isDisplay = typefilters.Contains(0) ? true : typefilters.Contains(info.type);

            lstItems[i].gameObject.SetActive(isDisplay);
        }
    }

    void OnTgItemsClick(bool isOn)
    {
        if (isOn)
        {
            // A filter is applied only when the toggle turns on; being switched off by another
            // toggle does nothing here.
            ShowItemList(new List<int> { 1, 2, 3 });
        }
    }

    void OnBtnItem()
    {
        tgItems.isOn = true;
        ShowItemList(new List<int> { 1, 2, 3 });
    }

    void OnTgEquipClick(bool isOn)
    {
        if (isOn)
        {
            ShowItemList(new List<int> { 100 });
        }
    }

    void OnBtnEquip()
    {
        tgEquip.isOn = true;
        ShowItemList(new List<int> { 100 });
    }

    void OnTgAllClick(bool isOn)
    {
        if (isOn)
        {
            ShowItemList(new List<int> { 0 });
        }
    }

    void OnBtnAll()
    {
        tgAll.isOn = true;
        ShowItemList(new List<int> { 0 });
    }

    void OnBtnBack()
    {
        this.gameObject.SetActive(false);
    }


    void OnComposeItem(int eid,string etoken)
    {
        GameObject dlgGo = DlgMgr.Instance.ShowDlg("ItemRankUpDlg", DlgGroup.Middle);
        ItemRankUpDlg dlg = dlgGo.GetComponent<ItemRankUpDlg>();
        if (dlg != null)
        {
            // SetData is passed as the callback, so when the rank-up dialog invokes it, the bag is
            // rebuilt and set back to All.
            dlg.SetData(etoken,SetData);
        }
    }
}
