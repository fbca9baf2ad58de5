/*
 * Drives a map dialog that shows either a chapter's section map or one section's grid map, built
 * by MapCreateMgr from configured positions. Per-id states come from bnCommonHelper and are
 * applied to cells as they are created. Clicking a section opens its grid, and clicking a grid
 * cell starts exploring it. OnMapSelected subscribes to player profile keys only while the map is
 * selected; their handlers refresh grid states, progress, the enter button and a refresh
 * countdown. SetData performs every (re)load.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using Game.Config;
using DraroTia;
using DraroTia.Business;
using Swift;

public class MapDlg : MonoBehaviour
{
    Text txtTitle;
    Text txtProgress;
    Text txtGold;
    Text txtMoney;
    Text txtCard;
    Text txtGongfa;
    Text txtTrialTip;
    Text txtTowerTip;

    GameObject goSectionMap;
    GameObject goGridMap;
    GameObject goSectionContent;
    GameObject goGridContent;
    GameObject goSMBigItem;
    GameObject goSMSmallItem;
    GameObject goGMItem;

    Button btnEnter;
    Button btnGet;
    Button btnInfo;
    CountDownCtrl cdCtrl;

    /// <summary>
    /// Filled before the cells are built, because OnSectionCreate and OnGridCreate index them by id
    /// and throw if an id is missing.
    /// </summary>
    Dictionary<int, int> dicSectionState = new Dictionary<int, int>();
    Dictionary<int, int> dicGridState = new Dictionary<int, int>();
    /// <summary>
    /// Created cell objects by id, used by PlaceToCenter and ChangeGridState; cleared on each
    /// rebuild so Add does not hit duplicate keys.
    /// </summary>
    Dictionary<int, GameObject> dicSectionCells = new Dictionary<int, GameObject>();
    Dictionary<int, GameObject> dicGridCells = new Dictionary<int, GameObject>();

    int nowMapType;
    int nowID;
    /// <summary>
    /// Set when a section is opened or a grid cell is explored; OnCellsChanged watches this id in
    /// the profile's cells data.
    /// </summary>
    int clickID;
    /// <summary>
    /// Makes the first SetData ignore its arguments and open the grid map of the last conquering
    /// section.
    /// </summary>
    bool first = true;

    private void Awake()
    {
        // Controls are looked up by name through UICtrlPair, so the prefab must contain each named
        // control.
        UICtrlPair pair = GetComponent<UICtrlPair>();
        txtTitle = pair.GetCtrlComponent<Text>("txtTitle");
        txtProgress = pair.GetCtrlComponent<Text>("txtProgress");
        txtGold = pair.GetCtrlComponent<Text>("txtGold");
        txtMoney = pair.GetCtrlComponent<Text>("txtMoney");
        txtCard = pair.GetCtrlComponent<Text>("txtCard");
        txtGongfa = pair.GetCtrlComponent<Text>("txtGongfa");
        txtTrialTip = pair.GetCtrlComponent<Text>("txtTrialTip");
        txtTowerTip = pair.GetCtrlComponent<Text>("txtTowerTip");

        goSectionMap = pair.GetCtrl("goSectionMap");
        goGridMap = pair.GetCtrl("goGridMap");
        goSectionContent = pair.GetCtrl("goSectionContent");
        goGridContent = pair.GetCtrl("goGridContent");
        goSMBigItem = pair.GetCtrl("goSMBigItem");
        goSMSmallItem = pair.GetCtrl("goSMSmallItem");
        goGMItem = pair.GetCtrl("goGMItem");

        btnEnter = pair.GetCtrlComponent<Button>("btnEnter");
        btnGet = pair.GetCtrlComponent<Button>("btnGet");
        btnInfo = pair.GetCtrlComponent<Button>("btnInfo");

        btnEnter.onClick.AddListener(OnBtnEnter);
        btnGet.onClick.AddListener(OnBtnGet);
        btnInfo.onClick.AddListener(OnBtnInfo);
        cdCtrl = gameObject.AddComponent<CountDownCtrl>();

        RedPointMgr.Instance.Register("MapDlg", transform);
        JumpRegister();
        SetFuncActive();
        // The map's profile listeners are attached and detached through this callback, not here.
        DlgStateMgr.instance.AddListener((int)DlgModule.LittleMapDlg, 4, OnMapSelected);  
    }

    /// <summary>
    /// Ignored while the section map is shown. AFK rates are always refreshed, but the grid itself
    /// only changes when the clicked cell's value goes from positive to zero. The direct casts
    /// throw if the values are not Dbase.
    /// </summary>
    private void OnCellsChanged(object oldval, object newval)
    {
        if (nowMapType == MapType.SectionMap)
        {
            return;
        }
        LoadAFKInfo();
        Swift.Lib.Dbase oldC = (Swift.Lib.Dbase)oldval;
        Swift.Lib.Dbase newC = (Swift.Lib.Dbase)newval;
        if (oldC.QueryInt(clickID.ToString()) > 0 && newC.QueryInt(clickID.ToString()) == 0)
        {
            ChangeGridState();
            LoadProgressInfo();

            MapGridInfo info = ConfigMgr.Instance.GetMapGridInfo(clickID);
            //新地格子需要添加走马灯播报
            if (info.category == 2)
            {
                ShowLamp();
            }

            // Categories 2 and 3 also reload the limits, since finishing them can change the
            // counters LoadLastTimes reads.
            if (info.category == 2 || info.category == 3)
            {
                LoadLastTimes();
            }
        }
    }

    /// <summary>
    /// Runs when the profile's section data changes; it refreshes the enter button and may flag the
    /// next section for a red point.
    /// </summary>
    private void OnSectionChanged(object oldval, object newval)
    {
        LoadBtnInfo();
        CheckMapRedPoint((Swift.Lib.Dbase)oldval, (Swift.Lib.Dbase)newval);
    }

    private void OnTimesChanged(object oldval, object newva)
    {
        LoadLastTimes();
    }

    /// <summary>
    /// After the first call, SetData() with no arguments reloads the current map and all panels.
    /// Otherwise it switches to the given type and id.
    /// </summary>
    public void SetData(int mapType = MapType.Default, int id = -1)
    {
        if (first)
        {
            nowMapType = MapType.GridMap;
            nowID = bnCommonHelper.GetLastConqueringSection(PlayerMgr.Instance.Player);
            first = false;
        }
        else if (mapType != MapType.Default)
        {
            nowMapType = mapType;
            nowID = id;
        }

        LoadMap();
        LoadAFKInfo();
        LoadProgressInfo();
        LoadBtnInfo();
        LoadLastTimes();
        DealRedPoint();
    }

    /// <summary>
    /// Both maps are hidden first, so an unknown type leaves neither visible.
    /// </summary>
    void LoadMap()
    {
        goGridMap.SetActive(false);
        goSectionMap.SetActive(false);

        if (nowMapType == MapType.SectionMap)
        {
            LoadSectionMap(nowID);
        }
        else if (nowMapType == MapType.GridMap)
        {
            LoadGridMap(nowID);
        }
    }

    //加载总地图
    void LoadSectionMap( int chapterID)
    {
        goSectionMap.SetActive(true);
        MapChapterInfo info = ConfigMgr.Instance.GetMapChapterInfo(chapterID);
        txtTitle.text = info.name;

        GameObjectUtil.ClearChildren(goSectionContent.transform);
        dicSectionCells.Clear();
        dicSectionState.Clear();

        dicSectionState = bnCommonHelper.GetSectionStateDic(PlayerMgr.Instance.Player, chapterID);
        // Sections of size 1 go on the regular grid and those of size 2 become big items; any
        // other size is skipped. Both kinds go through OnSectionCreate, so every id needs a state
        // entry.
        List<MapSectionInfo> infos = ConfigHelper.GetSectionListByChapter(chapterID);
        Dictionary<int, Vector2> dic1 = new Dictionary<int, Vector2>();
        Dictionary<int, Vector2> dic2 = new Dictionary<int, Vector2>();
        foreach (MapSectionInfo item in infos)
        {
            if (item.size == 1)
            {
                dic1.Add(item.id, new Vector2(item.pos_x, item.pos_y));
            }
            else if (item.size == 2)
            {
                dic2.Add(item.id, new Vector2(item.pos_x, item.pos_y));
            }
        }
        // Small sections are built before the big ones because CreateMap sets the content size
        // outright, while CreateSpecial only enlarges it.
        MapCreateMgr.Instance.CreateMap(goSectionContent, goSMSmallItem, dic1, OnSectionCreate, 1, 10, 10);
        foreach (var pair in dic2)
        {
            MapCreateMgr.Instance.CreateSpecial(goSectionContent, goSMSmallItem, goSMBigItem, pair, OnSectionCreate, 10, 10);
        }

        //地图中心
        int lastID = bnCommonHelper.GetLastConqueringSection(PlayerMgr.Instance.Player);
        PlaceToCenter(lastID);
    }

    //加载分地图
    void LoadGridMap(int sectionID)
    {
        goGridMap.SetActive(true);
        MapSectionInfo info = ConfigMgr.Instance.GetMapSectionInfo(sectionID);
        txtTitle.text = info.name;

        PlayerData player = PlayerMgr.Instance.Player;
        GameObjectUtil.ClearChildren(goGridContent.transform);
        dicGridState.Clear();
        dicGridCells.Clear();

        dicGridState = bnCommonHelper.GetGridStateDic(player, sectionID);
        List<MapGridInfo> infos = ConfigHelper.GetCellsListBySectID(sectionID);
        var dic = new Dictionary<int, Vector2>();
        foreach (MapGridInfo item in infos)
        {
            dic.Add(item.id, new Vector2(item.pos_x, item.pos_y));
        }

        // Grid maps reserve two extra steps of space and use no spacing, unlike the section map's
        // one step and 10 units.
        MapCreateMgr.Instance.CreateMap(goGridContent, goGMItem, dic, OnGridCreate, 2, 0, 0);

        //地图中心
        int lastID = bnCommonHelper.GetLastConqueringMainGrid(player, sectionID);
        PlaceToCenter(lastID);
    }

    void LoadProgressInfo()
    {
        float progress;
        PlayerData player = PlayerMgr.Instance.Player;
        if (nowMapType == MapType.SectionMap)
        {
            // The helpers return a fraction; for example, 0.5 becomes 50.00%.
            progress = bnCommonHelper.GetPlayerChapterProgress(player, 1) * 100;
            txtProgress.text = string.Format("总进度：{0:F2}%", progress);
        }
        else if (nowMapType == MapType.GridMap)
        {
            progress = bnCommonHelper.GetPlayerSectionProgress(player, nowID) * 100;
            txtProgress.text = string.Format("进度：{0:F2}%", progress);
        }
    }

    void LoadAFKInfo()
    {
        PlayerData player = PlayerMgr.Instance.Player;
        // The profile rates are scaled by 10000. An AFK_Gem of 12345 shows +1.23, and an AFK_Money
        // of 30000 shows +3.
        txtGold.text = string.Format(LanguageMgr.Instance.GetText("todo", "+{0:F2}/分"), player.GrowProfile.AFK_Gem / 10000f);
        txtMoney.text = string.Format(LanguageMgr.Instance.GetText("todo", "+{0:F0}/分"), player.GrowProfile.AFK_Money / 10000f);
        txtCard.text = string.Format(LanguageMgr.Instance.GetText("todo", "+{0:F2}/分"), player.GrowProfile.AFK_DisbandCoin / 10000f);
        txtGongfa.text = string.Format(LanguageMgr.Instance.GetText("todo", "+{0:F2}/分"), player.GrowProfile.AFK_GongfaPoint / 10000f);
    }

    void LoadBtnInfo()
    {
        PlayerData player = PlayerMgr.Instance.Player;
        // On the section map the button is always shown and names the last conquering section. On
        // the grid map it is hidden while section "102" holds 1.
        if (nowMapType == MapType.SectionMap)
        {
            btnEnter.gameObject.SetActive(true);
            int lastID = bnCommonHelper.GetLastConqueringSection(player);
            string name = ConfigMgr.Instance.GetMapSectionInfo(lastID).name;
            btnEnter.transform.GetComponentInChildren<Text>().text = string.Format(LanguageMgr.Instance.GetText("todo", "进入【{0}】"), name);
        }
        else if (nowMapType == MapType.GridMap)
        {
            btnEnter.transform.GetComponentInChildren<Text>().text = LanguageMgr.Instance.GetText("todo", "查看地图");
            btnEnter.gameObject.SetActive(player.Profile.Sections.QueryInt("102") != 1);
        }
    }

    void LoadLastTimes()
    {
        var player = PlayerMgr.Instance.Player;
        int time1 = player.StatisticProfile.GetStatisticData("31");
        int time2 = player.StatisticProfile.GetStatisticData("103");

        bool canTrial = true;
        bool canTower = true;

        // Counter "31" is capped at 5 and "103" at 50. Below a cap, the tip shows how many uses
        // are left; for example, a count of 3 shows 2/5.
        if (time1 < 5)
        {
            txtTrialTip.text = string.Format(LanguageMgr.Instance.GetText("todo", "谜题剩余完成次数：{0}/5"), 5 - time1);
        }
        else
        {
            canTrial = false; 
        }

        if(time2 < 50)
        {
            txtTowerTip.text = string.Format(LanguageMgr.Instance.GetText("todo", "据点剩余过关次数：{0}/50"), 50 - time2);
        }
        else
        {
            canTower = false; 
        }

        // A countdown only starts when at least one cap is reached.
        if (canTower && canTrial) return;

        long playerTime = player.Profile.LastMorningRefreshTime;
        DateTime dtTime1 = Swift.TimeUtil.GetDateTime(playerTime);
        // Refresh at 08:00. A refresh time before 8 o'clock targets 08:00 the same day; a later
        // one targets 08:00 after GlobalConst.NormalShopTime days. For example, 10:30 with a value
        // of 1 gives 08:00 the next day.
        DateTime dtTime2 = dtTime1.Hour < 8 ?
            dtTime1.Date.AddHours(8) :
            dtTime1.Date.AddDays((double)GlobalConst.NormalShopTime).AddHours(8);
        long endTime = Swift.TimeUtil.GetTime(dtTime2);

        long overTime = endTime - Swift.TimeUtil.GetTime(DateTime.Now);

        cdCtrl.SetData(endTime, onStep, onStop);

        // Overwrites only the tips whose cap was reached, so an uncapped tip keeps its
        // remaining-count text.
        void onStep(long time)
        {
            if (!canTrial)
            {
                txtTrialTip.text = string.Format(LanguageMgr.Instance.GetText("todo", "{0}后可继续完成谜题"),
                    DlgHelper.GetTimeDesc(time));
            }
            if (!canTower)
            {
                txtTowerTip.text = string.Format(LanguageMgr.Instance.GetText("todo", "{0}后可继续挑战据点"),
                    DlgHelper.GetTimeDesc(time));
            }
        }
        void onStop() => cdCtrl.Stop();
    }

    void DealRedPoint()
    {
        // The section flagged by CheckMapRedPoint counts as seen once its grid is opened, so the
        // stored id is replaced with 1.
        if(nowMapType == MapType.GridMap && PlayerPrefs.GetInt("NewSection") == nowID)
        {
            PlayerPrefs.SetInt("NewSection", 1);
        }
        
        //请求主界面红点
        RedPointMgr.Instance.Perform(4, null);
    }

    void OnSectionCreate(int id, GameObject go)
    {
        dicSectionCells.Add(id, go);
        // Throws if the id was already added or has no entry in dicSectionState.
        go.GetComponent<SectionCell>().SetData(id, OnSectionBtnDown, dicSectionState[id]);
    }

    void OnGridCreate(int id, GameObject go)
    {
        dicGridCells.Add(id, go);
        go.GetComponent<GridCell>().SetData(id, OnGridBtnDown, dicGridState[id]);
    }

    void OnSectionBtnDown(int id, int state)
    {
        //已解锁无限制
        if (state == 2)
        {
            return;
        }

        PlayerData player = PlayerMgr.Instance.Player;
        MapSectionInfo info = ConfigMgr.Instance.GetMapSectionInfo(id);

        if (info == null)
        {
            return;
        }

        //境界限制
        long leftTimeToReach = bnCommonHelper.GetNeiliReachTime(player,info.require);
        // Opening is blocked when the player's NeiliID is below the section's requirement. A
        // non-negative estimate is shown after adding 60 to it; a negative one shows a different
        // tip.
        if (player.Profile.NeiliID < info.require)
        {
            if (leftTimeToReach >= 0)
            {
                SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("todo", string.Format("魔力境界不足\n预计还需{0}", DlgHelper.GetTimeDescHM_CN(leftTimeToReach+60))));
            }
            else
            {
                SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("todo", string.Format("魔力足够，请提升境界")));
            }
            return;
        }

        // The section id is recorded in clickID before switching to its grid.
        clickID = id;
        SetData(MapType.GridMap, id);
    }

    void OnGridBtnDown(int id, int state)
    {
        switch (state)
        {
            // State 3 only shows a tip, states 0, 1 and unknown do nothing, and only state 2 leads
            // to exploring.
            case 3:
                {
                    SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("todo", "此地已摆平!"));
                    break;
                }
            case 2:
                {
                    // Exploring is refused while the player's StuffMgr reports full, mirroring
                    // OnBtnGet.
                    if (PlayerMgr.Instance.Player.StuffMgr.IsFull())
                    {
                        SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("todo", "背包容量已达上限，无法探索!"));
                        return;
                    }

                    // clickID must be set before ExploreCell so OnCellsChanged can recognise this
                    // cell when its value drops to zero.
                    clickID = id;
                    PlaceToCenter(id);
                    ExploreMgr.Instance.ExploreCell(id);
                    break;
                }
            case 1:
                {
                    break;
                }
            case 0:
                {
                    break;
                }
            default:
                {
                    break;
                }
        }
    }

    void OnBtnGet()
    {
        if (PlayerMgr.Instance.Player.StuffMgr.IsFull())
        {
            SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("todo", "背包容量已达上限，无法领取!"));
            return;
        }

        GameObject go = DlgMgr.Instance.ShowDlg("AFKDlg");
        AFKDlg dlg = go.GetComponent<AFKDlg>();
        if (dlg != null)
        {
            dlg.SetData();
        }
    }

    /// <summary>
    /// Toggles views: the section map enters the last conquering section's grid, and the grid map
    /// returns to the section map of the player's current chapter.
    /// </summary>
    void OnBtnEnter()
    {
        PlayerData player = PlayerMgr.Instance.Player;
        if (nowMapType == MapType.SectionMap)
        {
            SetData(MapType.GridMap, bnCommonHelper.GetLastConqueringSection(player));
        }
        else if (nowMapType == MapType.GridMap)
        {
            SetData(MapType.SectionMap, player.Profile.Chapter);
        }

        RedPointHelper.Instance.HideRedPoint(btnEnter.transform);
    }

    void OnBtnInfo()
    {
        GameObject go = DlgMgr.Instance.ShowDlg("RuleDlg");
        RuleDlg dlg = go.GetComponent<RuleDlg>();
        dlg.SetData(RuleType.Challenge);
    }

    private void CheckMapRedPoint(Swift.Lib.Dbase oldval, Swift.Lib.Dbase newval)
    {
        // Only the section whose id is one past nowID is checked. For example, with nowID 1003,
        // key "1004" going from 1 to 2 is stored for DealRedPoint.
        int nextID = nowID + 1;
        if(oldval.QueryInt(nextID.ToString())==1 && newval.QueryInt(nextID.ToString()) == 2)
        {
            //小地图左上角红点
            PlayerPrefs.SetInt("NewSection", nextID);
        }

        RedPointMgr.Instance.Perform(4, null);
    }

    /// <summary>
    /// Returns quietly when the id was not built on the current map. Otherwise the cell's local
    /// position plus half a cell, negated, becomes the content's anchoredPosition, which puts that
    /// cell's center on the centered anchor point.
    /// </summary>
    void PlaceToCenter(int cid)
    {
        RectTransform tar;
        RectTransform content;
        float w, h;
        if (nowMapType == MapType.SectionMap)
        {
            if (!dicSectionCells.ContainsKey(cid))
            {
                return;
            }

            tar = dicSectionCells[cid].GetComponent<RectTransform>();
            content = goSectionContent.GetComponent<RectTransform>();
            w = goSMSmallItem.GetComponent<RectTransform>().rect.width;
            h = goSMSmallItem.GetComponent<RectTransform>().rect.height;
        }
        else
        {
            if (!dicGridCells.ContainsKey(cid))
            {
                return;
            }

            tar = dicGridCells[cid].GetComponent<RectTransform>();
            content = goGridContent.GetComponent<RectTransform>();
            w = goGMItem.GetComponent<RectTransform>().rect.width;
            h = goGMItem.GetComponent<RectTransform>().rect.height;
        }

        if (tar == null)
        {
            return;
        }
        Vector2 pos = tar.localPosition;
        pos += new Vector2(w / 2, h / 2);
        content.anchoredPosition = -pos;
    }

    /// <summary>
    /// Re-reads all states for the current section and applies them to every existing cell; a cell
    /// id missing from the new dictionary throws.
    /// </summary>
    void ChangeGridState()
    {
        PlayerData player = PlayerMgr.Instance.Player;
        dicGridState = bnCommonHelper.GetGridStateDic(player, nowID);
        foreach (var item in dicGridCells)
        {
            item.Value.GetComponent<GridCell>().SetData(item.Key, OnGridBtnDown, dicGridState[item.Key]);
        }
    }

    void ShowLamp()
    {
        MapGridInfo info = ConfigMgr.Instance.GetMapGridInfo(clickID);
        string menpai = info.name;
        // Both placeholders are replaced in every template, then one is picked at random.
        // Random.Range excludes its upper bound, so at least one template is required.
        List<string> list = ConfigHelper.GetLampTextByGroup((int)ELampBroadGroup.NewMenPai);
        for (int i = 0; i < list.Count; i++)
        {
            list[i] = list[i].Replace("[menpaiming]", menpai);
            list[i] = list[i].Replace("[wanjiaming]", ProjectS.Game.Player.Instance.NickName);
        }
        int r = UnityEngine.Random.Range(0, list.Count);
        GameObject go = DlgMgr.Instance.LoadDlg("Ctrl/BulletScreen", DlgMgr.Instance.TopCanvas);
        go.GetComponent<BulletScreenCtrl>().SetData(list[r]);
    }

    void JumpRegister()
    {
        JumpMgr.Instance.Register((int)GlobalConst.JumpToOfflineWork, OnBtnGet);
    }

    void SetFuncActive()
    {
        // The AFK button stays hidden until SystemUnlockMgr calls OnAFKUnlock.
        btnGet.gameObject.SetActive(false);

        SystemUnlockMgr.Instance.RegisterFunc((int)eArtifactLevelMarkType.OfflineWork, OnAFKUnlock);
    }

    void OnAFKUnlock()
    {
        btnGet.gameObject.SetActive(true);
        RedPointMgr.Instance.Perform(4, null);
    }

    /// <summary>
    /// Adds and removes the same three handlers, so the profile callbacks run only while the map is
    /// selected.
    /// </summary>
    private void OnMapSelected(bool isOn)
    {
        if(isOn)
        {
            PlayerMgr.Instance.Player.Profile.AddListener("cls", OnCellsChanged);
            PlayerMgr.Instance.Player.Profile.AddListener("sts", OnSectionChanged);
            PlayerMgr.Instance.Player.StatisticProfile.AddListener("103", OnTimesChanged);
        }
        else
        {
            PlayerMgr.Instance.Player.Profile.RemoveListener("cls", OnCellsChanged);
            PlayerMgr.Instance.Player.Profile.RemoveListener("sts", OnSectionChanged);
            PlayerMgr.Instance.Player.StatisticProfile.RemoveListener("103", OnTimesChanged);
        }
    }

}
