/*
 * Shop dialog that shows the player's gem, money and DisbandCoin balances and lists the goods of
 * one of three shops, chosen by tabs Tg0, Tg1 and Tg2 that set the type field and call Refresh.
 * Refresh does most of the work: it redraws the balances, the refresh counter, the tip text and
 * the countdowns, then rebuilds the item list in batches through a coroutine. The manual restock
 * buttons ask the player to confirm the cost, then call RequestRefresh, which calls Refresh again
 * on success. Profile listeners are attached when the dialog state reports Show and detached on
 * hide or destroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DraroTia.Business;
using DraroTia;
using Swift;
using Swift.Lib;
using Swift.Server;
using Game.Config;
using UnityEngine.UI;

public class ShopDlg : MonoBehaviour
{
    Text gemTxt;
    Text moneyTxt;
    Text disbandTxt;
    Text tipTxt;
    Text refreshTxt;
    Button btnMoneyRefresh;
    Button btnBack;
    Button btnGemRefresh;
    GameObject itemPrefab;
    Transform itemContent;

    CountDownCtrl cdCtrl1;
    CountDownCtrl cdCtrl2;
    Text txtRefreshTimes;

    Toggle Tg0;
    Toggle Tg1;
    Toggle Tg2;
    /// <summary>
    /// Selected shop. Every handler branches on it, and RequestRefresh sends it to the server. It
    /// starts on the normal shop until a tab changes it.
    /// </summary>
    int type = (int)EmShopType.T_NORMAL_SHOP;
    /// <summary>
    /// Item controls spawned for the current list, kept so RefreshPrice can reprice them without
    /// rebuilding; Refresh clears this list together with the child objects.
    /// </summary>
    List<NewShopItemCtrl> lstItemCtrls;
    /// <summary>
    /// The running LoadShop coroutine, kept so Refresh can stop it before starting a new one.
    /// </summary>
    Coroutine loadCo;

    void Awake()
    {
        UICtrlPair ctrlPair = GetComponent<UICtrlPair>();
        gemTxt = ctrlPair.GetCtrlComponent<Text>("Gem");
        moneyTxt = ctrlPair.GetCtrlComponent<Text>("Money");
        disbandTxt = ctrlPair.GetCtrlComponent<Text>("Disband");
        tipTxt = ctrlPair.GetCtrlComponent<Text>("TipTxt");
        refreshTxt = ctrlPair.GetCtrlComponent<Text>("RefreshTime");

        itemPrefab = ctrlPair.GetCtrl("Item");
        itemContent = ctrlPair.GetCtrlComponent<Transform>("Content");
        Tg0 = ctrlPair.GetCtrlComponent<Toggle>("Tg0");
        Tg1 = ctrlPair.GetCtrlComponent<Toggle>("Tg1");
        Tg2 = ctrlPair.GetCtrlComponent<Toggle>("Tg2");

        lstItemCtrls = new List<NewShopItemCtrl>();

        // Tapping the panel that holds each balance label opens a TipDlg with the name and
        // description of loot type 1, 3 or 8 from config, anchored at that label; a missing config
        // entry shows nothing.
        EventTriggerListener.Get(gemTxt.transform.parent.gameObject).onPointerClick.AddListener((d) =>
        {
            LootTypeInfo info = ConfigMgr.Instance.GetLootTypeInfo(1);
            if (info == null)
            {
                return;
            }

            GameObject goTip = DlgMgr.Instance.ShowDlg("TipDlg", DlgGroup.Middle);
            TipDlg tip = goTip.GetComponent<TipDlg>();
            tip.SetData(info.name, LanguageMgr.Instance.GetText("SHOPDLG_57", "描述：") + info.desc, gemTxt.transform);
        });

        EventTriggerListener.Get(moneyTxt.transform.parent.gameObject).onPointerClick.AddListener((d) =>
        {
            LootTypeInfo info = ConfigMgr.Instance.GetLootTypeInfo(3);
            if (info == null)
            {
                return;
            }

            GameObject goTip = DlgMgr.Instance.ShowDlg("TipDlg", DlgGroup.Middle);
            TipDlg tip = goTip.GetComponent<TipDlg>();
            tip.SetData(info.name, LanguageMgr.Instance.GetText("SHOPDLG_66", "描述：") + info.desc, moneyTxt.transform);
        });

        EventTriggerListener.Get(disbandTxt.transform.parent.gameObject).onPointerClick.AddListener((d) =>
        {
            LootTypeInfo info = ConfigMgr.Instance.GetLootTypeInfo(8);
            if (info == null)
            {
                return;
            }

            GameObject goTip = DlgMgr.Instance.ShowDlg("TipDlg", DlgGroup.Middle);
            TipDlg tip = goTip.GetComponent<TipDlg>();
            tip.SetData(info.name, LanguageMgr.Instance.GetText("SHOPDLG_75", "描述：") + info.desc, disbandTxt.transform);
        });

        // Each tab acts only when it turns on, so a tab turning off never triggers a Refresh of
        // its own; Tg0 selects the gem shop, Tg1 the normal shop and Tg2 the dCoin shop.
        ctrlPair.GetCtrlComponent<Toggle>("Tg0").onValueChanged.AddListener((isOn) =>
        {
            if (isOn)
            {
                type = (int)EmShopType.T_BUY_GEM_SHOP;
                Refresh();
            }
        });

        ctrlPair.GetCtrlComponent<Toggle>("Tg1").onValueChanged.AddListener((isOn) =>
        {
            if (isOn)
            {
                type = (int)EmShopType.T_NORMAL_SHOP;
                Refresh();
            }
        });

        ctrlPair.GetCtrlComponent<Toggle>("Tg2").onValueChanged.AddListener((isOn) =>
        {
            if (isOn)
            {
                type = (int)EmShopType.T_DBCOIN_SHOP;
                Refresh();
            }
        });

        btnMoneyRefresh = ctrlPair.GetCtrlComponent<Button>("RefreshBtn");
        btnMoneyRefresh.onClick.AddListener(OnBtnMoneyRefresh);
        btnGemRefresh = ctrlPair.GetCtrlComponent<Button>("btnGemRefresh");
        btnGemRefresh.onClick.AddListener(OnBtnGemRefresh);

        // Two countdowns added at runtime: cdCtrl1 drives the next automatic restock text, and
        // cdCtrl2 drives the wait shown on the money refresh button once the daily manual limit is
        // reached.
        cdCtrl1 = gameObject.AddComponent<CountDownCtrl>();
        cdCtrl2 = gameObject.AddComponent<CountDownCtrl>();
        txtRefreshTimes = ctrlPair.GetCtrlComponent<Text>("txtRefreshTimes");

        //添加提示
        RedPointMgr.Instance.Register("ShopDlg", transform);
        JumpRegister();
        // Profile listeners are attached in OnShopSelected when the dialog is shown, not here, so
        // balance changes redraw only while the dialog is visible.
        DlgStateMgr.instance.AddListener(DlgName.ShopDlg, DlgState.Show, OnShopSelected);
    }

    void OnDestroy()
    {
        // The listeners are removed here too, for the case where the object is destroyed while it
        // is still shown.
        PlayerMgr.Instance.Player.Profile.RemoveListener("money", OnMoneyChanged);
        PlayerMgr.Instance.Player.Profile.RemoveListener("gem", OnGemChanged);
        PlayerMgr.Instance.Player.Profile.RemoveListener("dCoin", OnDisbandChanged);
        PlayerMgr.Instance.Player.StatisticProfile.RemoveListener("33", OnRefreshTimesChanged);
        PlayerMgr.Instance.Player.Profile.RemoveListener("lmsrft", OnLastRefreshTimeChanged);
        PlayerMgr.Instance.Player.Profile.RemoveListener("lmrt", OnLastRefreshTimeChanged);
        PlayerMgr.Instance.Player.Profile.RemoveListener("lmonrt", OnLastRefreshTimeChanged);
    }

    #region pub
    /// <summary>
    /// Must be paired with Close: each call adds another onDailyRefresh subscription, so two
    /// SetData calls without a Close make every daily refresh run Refresh twice.
    /// </summary>
    public void SetData()
    {
        Refresh();
        DailyRefreshMgr.Instance.onDailyRefresh += Refresh;
    }

    public void Close()
    {
        DailyRefreshMgr.Instance.onDailyRefresh -= Refresh;
    }
    #endregion

    #region btnclick

    //请求商店刷新
    void OnBtnMoneyRefresh()
    {
        // Acts only on the normal shop tab.
        if (type != (int)EmShopType.T_NORMAL_SHOP)
        {
            return;
        }
        int manualCount;
        PlayerData player = PlayerMgr.Instance.Player;
        manualCount = player.StatisticProfile.GetStatisticData("33");
        // Statistic "33" holds today's manual restock count; at 10 or more only a tip is shown and
        // nothing is sent.
        if (manualCount >= 10)
        {
            SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("todo", "银币集市每日最多手动进货10次\n（每天早上8点重置进货次数）"));
            return;
        }
        int price = bnCommonHelper.CalcShopRefreshPrice(PlayerMgr.Instance.Player);
        // A positive price is confirmed first, with the price and the next attempt number shown (a
        // count of 3 shows 4/10); a price of 0 or less sends the request at once.
        if (price > 0)
        {
            SingleInstance<MsgBoxMgr>.Instance.ShowOKCancelMessage(LanguageMgr.Instance.GetText("SHOPDLG_117", "提示"),
                string.Format(LanguageMgr.Instance.GetText("todo", "是否花费{0}银币进货？\n\n(今日第{1}/10次进货,每天早上8点重置进货次数)"), price, manualCount + 1), RequestRefresh);
        }
        else
        {
            RequestRefresh();
        }
    }

    //请求商店刷新(gem)
    void OnBtnGemRefresh()
    {
        // Acts only on the gem shop tab. Three cases are tried in order: held items 3204, then a
        // gold price while statistic "44" is below 10, then a wait message.
        if (type != (int)EmShopType.T_BUY_GEM_SHOP)
        {
            return;
        }
        PlayerData player = PlayerMgr.Instance.Player;
        int manualCount;

        ItemInfo itemInfo = ConfigMgr.Instance.GetItemInfo(3204);
        if (itemInfo == null)
        {
            Debug.Log("道具信息错误");
            return;
        }
        // Holding any item 3204 offers to spend one on the restock before any gold cost applies;
        // the confirm text shows the item name and how many are held.
        int itemCount = player.StuffMgr.GetStuffTotalCount(3204);
        if (itemCount > 0)
        {
            SingleInstance<MsgBoxMgr>.Instance.ShowOKCancelMessage(LanguageMgr.Instance.GetText("SHOPDLG_117", "提示"),
                string.Format(LanguageMgr.Instance.GetText("todo", "是否消耗1个{0}进货？\n（当前剩余{0}<color=#00ffff>{1}</color>个）"), itemInfo.name, itemCount), RequestRefresh);
            return;
        }
        // With none held, statistic "44" counts today's gold restocks; below 10, the confirm shows
        // the next attempt number and the price from CalcGemShopRefreshPrice.
        manualCount = player.StatisticProfile.GetStatisticData("44");
        if (manualCount < 10)
        {
            manualCount = player.StatisticProfile.GetStatisticData("44");
            int price = bnCommonHelper.CalcGemShopRefreshPrice(player);
            SingleInstance<MsgBoxMgr>.Instance.ShowOKCancelMessage(LanguageMgr.Instance.GetText("SHOPDLG_117", "提示"),
                string.Format(LanguageMgr.Instance.GetText("todo", "是否立刻进货？今日第{0}/10次进货\n消耗{1}金币"), manualCount + 1, price), RequestRefresh);
        }
        else
        {
            // At the limit, the wait runs to the next 08:00 after LastMorningRefreshTime: a time
            // before 08:00 gives 08:00 the same day, otherwise 08:00 after NormalShopTime days.
            // For example, a refresh at 09:30 with NormalShopTime of 1 gives 08:00 the next day.
            // Times are in milliseconds, so cd / 1000 gives seconds for the text.
            long time = player.Profile.LastMorningRefreshTime;
            System.DateTime date = TimeUtil.GetDateTime(time);
            System.DateTime date1 = date.Hour < 8 ? date.Date.AddHours(8) : date.Date.AddDays(GlobalConst.NormalShopTime).AddHours(8);
            long date2 = TimeUtil.GetTime(date1);
            long cd = date2 - TimeUtil.GetTime(System.DateTime.Now);
            SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(string.Format(LanguageMgr.Instance.GetText("todo", "{0}数量不足\n{1}后可消耗金币进货"), itemInfo.name, DlgHelper.GetTimeDescHM_CN(cd / 1000L)));
        }
    }
    #endregion

    /// <summary>
    /// Redraws everything for the current type. The money refresh button shows only on the normal
    /// shop, and this method always hides the gem button.
    /// </summary>
    void Refresh()
    {
        PlayerData player = PlayerMgr.Instance.Player;
        gemTxt.text = player.Profile.Gem.ToString();
        moneyTxt.text = player.Profile.Money.ToString();
        disbandTxt.text = player.Profile.DisbandCoin.ToString();
        btnMoneyRefresh.gameObject.SetActive(type == (int)EmShopType.T_NORMAL_SHOP);
        btnGemRefresh.gameObject.SetActive(false);
        ShowRefreshTimes();
        // The dCoin shop gets a fixed tip; every other shop shows the next neili stage hint.
        if (type == (int)EmShopType.T_DBCOIN_SHOP && tipTxt != null)
        {
            tipTxt.text = LanguageMgr.Instance.GetText("SHOPDLG_198", "名帖不够？看看挂机那里有多少——要不拜山踢馆也行~");
        }
        else
        {
            ShowNeiliTip();
        }

        // The countdowns restart before the list is rebuilt, so they match the current type.
        BeginCDCtrl();
        Container shop = PlayerMgr.Instance.Player.GetShop(type);

        // The old item objects and their controls are cleared together, so RefreshPrice never
        // touches items from another shop.
        GameObjectUtil.ClearChildren(itemContent);
        lstItemCtrls.Clear();

        List<ShopData> lst = new List<ShopData>();

        foreach (Entity o in shop.Values)
        {
            ShopData data = (ShopData)o;
            lst.Add(data);
        }

        // Sorts ascending by Info.goods; for example, goods 5, 2 and 9 load as 2, 5, 9.
        lst.Sort((a, b) => { return a.Info.goods - b.Info.goods; });

        // Stops any load left unfinished by an earlier Refresh; otherwise its remaining batches
        // would add old items under the new list.
        if (loadCo != null)
        {
            StopCoroutine(loadCo);
        }
        loadCo = StartCoroutine(LoadShop(lst));

        // The red point checks for this dialog and the map container run again after every
        // refresh.
        RedPointMgr.Instance.Perform("ShopDlg");

        //打开大地图的对应按钮检查
        RedPointMgr.Instance.Perform(DlgName.MapContainerDlg);
    }

    void AddItem(ShopData data)
    {
        GameObject go = GameObjectUtil.CreateItem(itemPrefab, itemContent);
        NewShopItemCtrl item = go.GetComponent<NewShopItemCtrl>();
        item.SetData(data);
        lstItemCtrls.Add(item);
    }

    /// <summary>
    /// Adds up to 15 items per frame and waits for the end of the frame between batches. For
    /// example, 40 items load as 15, 15 and 10 over three frames, and an empty list adds nothing.
    /// </summary>
    IEnumerator LoadShop(List<ShopData> lst)
    {
        int index = 0;
        int count = 0;

        while (index < lst.Count)
        {
            count = System.Math.Min(index + 15, lst.Count);
            for (int i = index; i < count; i++)
            {
                AddItem(lst[i]);
            }
            index = count;
            yield return new WaitForEndOfFrame();
        }
    }

    //显示刷新次数
    void ShowRefreshTimes()
    {
        // Only the normal shop shows its manual count, as "count/10"; other shops leave the label
        // as it was.
        if (type == (int)EmShopType.T_NORMAL_SHOP)
        {
            int count = PlayerMgr.Instance.Player.StatisticProfile.GetStatisticData("33");
            if (txtRefreshTimes != null)
            {
                txtRefreshTimes.text = string.Format("{0}/10", count);
            }
        }
    }

    void ShowNeiliTip()
    {
        // Looks up the next neili stage after the player's NeiliID for this shop type and clears
        // the tip if there is none. A sub level name of "0" counts as none, so only the level name
        // is shown.
        if (tipTxt == null)
        {
            return;
        }
        string strText = string.Empty;
        int neiliId = PlayerMgr.Instance.Player.Profile.NeiliID;
        NeiliInfo nextStage = ConfigMgr.Instance.GetShopNextStage(neiliId, type);
        if (nextStage != null)
        {
            strText = string.Format(LanguageMgr.Instance.GetText("SHOPDLG_275", "内力达到{0}{1}后，刷新集市将有机会出现更高级的货物"), nextStage.level_name, nextStage.sub_level_name.Equals("0") ? string.Empty : nextStage.sub_level_name);
        }
        tipTxt.text = strText;
    }

    void RequestRefresh()
    {
        // Sends request 3502 with the current type. A failed response shows its description; a
        // successful one shows a success tip and redraws the shop.
        Dbase arg = new Dbase();
        arg.Add("type", type);
        GameSession.Instance.SendAsyn_Lock(3502, arg, res =>
        {
            if (!RpcResponseUtil.IsSuccessAll(res))
            {
                SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(RpcResponseUtil.Desc(res));
                return;
            }
            SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("todo", "商店进货成功！"));
            Refresh();
        });
    }

    void RefreshPrice()
    {
        // Reprices the existing item controls in place and skips null entries, such as items
        // already destroyed.
        for (int i = 0; i < lstItemCtrls.Count; i++)
        {
            if (lstItemCtrls[i] != null)
            {
                lstItemCtrls[i].RefreshPrice();
            }
        }
    }

    #region prof-utils

    /// <summary>
    /// Each balance handler always updates its label, but it reprices items only when the changed
    /// currency is the one the current tab spends: dCoin for the dCoin shop, money for the normal
    /// shop, gem for the gem shop.
    /// </summary>
    void OnDisbandChanged(object oldval, object newval)
    {
        disbandTxt.text = PlayerMgr.Instance.Player.Profile.DisbandCoin.ToString();
        if (type == (int)EmShopType.T_DBCOIN_SHOP)
        {
            RefreshPrice();
        }
    }

    void OnRefreshTimesChanged(object oldval, object newval)
    {
        if (type == (int)EmShopType.T_NORMAL_SHOP)
        {
            int count = PlayerMgr.Instance.Player.StatisticProfile.GetStatisticData("33");

            if (txtRefreshTimes != null)
            {
                txtRefreshTimes.text = string.Format("{0}/10", count);
            }
            // The red point checks run again only when the count is 0 or 1, not on every change.
            if (count <= 1)
            {
                RedPointMgr.Instance.Perform("ShopDlg");

                //打开大地图的对应按钮检查
                RedPointMgr.Instance.Perform(DlgName.MapContainerDlg);
            }
        }
    }

    void OnMoneyChanged(object oldval, object newval)
    {
        moneyTxt.text = PlayerMgr.Instance.Player.Profile.Money.ToString();
        if (type == (int)EmShopType.T_NORMAL_SHOP)
        {
            RefreshPrice();
        }
    }

    void OnGemChanged(object oldval, object newval)
    {
        gemTxt.text = PlayerMgr.Instance.Player.Profile.Gem.ToString();
        if (type == (int)EmShopType.T_BUY_GEM_SHOP)
        {
            RefreshPrice();
        }
    }

    /// <summary>
    /// A change to any of the last refresh times (lmsrft, lmrt, lmonrt) redraws the whole shop,
    /// which restarts the countdowns with the new times.
    /// </summary>
    void OnLastRefreshTimeChanged(object oldval, object newval)
    {
        Refresh();
    }

    void JumpRegister()
    {
        // Jump ids 201, 202 and 203 select the normal, dCoin and gem tabs by turning their toggle
        // on, which runs the tab listener and Refresh; a tab that is already on does not fire
        // again.
        JumpMgr.Instance.Register(201, OnBtnMoney);
        JumpMgr.Instance.Register(202, OnBtnDisband);
        JumpMgr.Instance.Register(203, OnBtnGem);
    }

    void OnBtnMoney()
    {
        Tg1.isOn = true;
    }

    void OnBtnDisband()
    {
        Tg2.isOn = true;
    }

    void OnBtnGem()
    {
        Tg0.isOn = true;
    }

    void BeginCDCtrl()
    {
        PlayerData player = PlayerMgr.Instance.Player;
        // Both countdowns stop first, so switching type never leaves an old timer running.
        cdCtrl1.Stop();
        cdCtrl2.Stop();

        int manualCount;
        manualCount = PlayerMgr.Instance.Player.StatisticProfile.GetStatisticData("33");
        long time1 = 0;
        long time2 = 0;

        // On the normal shop, time1 is the last money shop refresh plus 180 minutes (10,800,000
        // ms). time2 is the next 08:00 after LastMorningRefreshTime and is used for the manual
        // limit wait.
        if (type == (int)EmShopType.T_NORMAL_SHOP)
        {
            long mstime = player.Profile.LastMoneyShopRefreshTime;
            time1 = mstime + 180 * 60 * 1000L;
            int normalDays = GlobalConst.NormalShopTime;
            long time = player.Profile.LastMorningRefreshTime;
            System.DateTime date = TimeUtil.GetDateTime(time);
            System.DateTime date1 = date.Hour < 8 ? date.Date.AddHours(8) : date.Date.AddDays(normalDays).AddHours(8);
            time2 = TimeUtil.GetTime(date1);
        }
        else
        {
            // For the other shops, a type at or below T_NORMAL_SHOP uses NormalShopTime and
            // LastMorningRefreshTime, and higher types use DisbandShopTime and
            // LastMonthRefreshTime. time1 is the next 08:00 after that time.
            int normalDays = type <= (int)EmShopType.T_NORMAL_SHOP ? GlobalConst.NormalShopTime : GlobalConst.DisbandShopTime;
            long time = type <= (int)EmShopType.T_NORMAL_SHOP ? player.Profile.LastMorningRefreshTime : player.Profile.LastMonthRefreshTime;
            System.DateTime date = TimeUtil.GetDateTime(time);
            System.DateTime date1 = date.Hour < 8 ? date.Date.AddHours(8) : date.Date.AddDays(normalDays).AddHours(8);
            time1 = TimeUtil.GetTime(date1);
        }

        long cd1 = time1 - TimeUtil.GetTime(System.DateTime.Now);
        // Counts whole days left, truncated. With 30 hours left this gives 1, and the day count is
        // shown with no live countdown; under 24 hours, or a time already passed, gives 0 and
        // starts the countdown.
        int days = (int)(cd1 / 86400000L);
        if (days < 1)
        {
            cdCtrl1.SetData(time1, (t) =>
            {
                refreshTxt.text = string.Format(LanguageMgr.Instance.GetText("todo", "下次自动进货：{0}"), DlgHelper.GetTimeDesc(t));
            }, () =>
            {
                cdCtrl1.Stop();
            });
            //显示刷新时间
            if (manualCount >= 10 && type == (int)EmShopType.T_NORMAL_SHOP)
            {
                cdCtrl2.SetData(time2, (t) =>
                {
                    btnMoneyRefresh.interactable = false;
                    btnMoneyRefresh.GetComponentInChildren<Text>().text = string.Format("<color=white>{0}</color>", DlgHelper.GetTimeDesc(t));
                }, () =>
                {
                    cdCtrl2.Stop();
                });
            }
            else
            {
                btnMoneyRefresh.interactable = true;
                btnMoneyRefresh.GetComponentInChildren<Text>().text = LanguageMgr.Instance.GetText("ShopDlg_3", "进货");
            }
        }
        else
        {
            refreshTxt.text = string.Format(LanguageMgr.Instance.GetText("todo", "下次自动进货：{0}天"), days);
        }
    }

    #endregion

    /// <summary>
    /// Called by DlgStateMgr for the Show state. On true it attaches the profile and statistic
    /// listeners, and on false it removes the same set, so balances and counters update only while
    /// the dialog is shown.
    /// </summary>
    void OnShopSelected(bool isOn)
    {
        if (isOn)
        {
            PlayerMgr.Instance.Player.Profile.AddListener("money", OnMoneyChanged);
            PlayerMgr.Instance.Player.Profile.AddListener("gem", OnGemChanged);
            PlayerMgr.Instance.Player.Profile.AddListener("dCoin", OnDisbandChanged);
            PlayerMgr.Instance.Player.StatisticProfile.AddListener("33", OnRefreshTimesChanged);
            PlayerMgr.Instance.Player.Profile.AddListener("lmsrft", OnLastRefreshTimeChanged);
            PlayerMgr.Instance.Player.Profile.AddListener("lmrt", OnLastRefreshTimeChanged);
            PlayerMgr.Instance.Player.Profile.AddListener("lmonrt", OnLastRefreshTimeChanged);
        }
        else
        {
            PlayerMgr.Instance.Player.Profile.RemoveListener("money", OnMoneyChanged);
            PlayerMgr.Instance.Player.Profile.RemoveListener("gem", OnGemChanged);
            PlayerMgr.Instance.Player.Profile.RemoveListener("dCoin", OnDisbandChanged);
            PlayerMgr.Instance.Player.StatisticProfile.RemoveListener("33", OnRefreshTimesChanged);
            PlayerMgr.Instance.Player.Profile.RemoveListener("lmsrft", OnLastRefreshTimeChanged);
            PlayerMgr.Instance.Player.Profile.RemoveListener("lmrt", OnLastRefreshTimeChanged);
            PlayerMgr.Instance.Player.Profile.RemoveListener("lmonrt", OnLastRefreshTimeChanged);
        }
    }
}
