/*
 * Drives the equipment rank-up screen. The lower grid lists every composable type 100 piece the
 * player owns, and the upper panel shows one chosen main piece plus the material slots its recipe
 * needs. Clicks move through a small selection state held in mainStuff and matStuffs, and
 * RefreshState redraws both panels from that state after each change. The grid is built in batches
 * by a coroutine and filtered by the category toggles through subtype. Composing sends the main
 * token and the joined material tokens to the server and reloads with nothing selected on success;
 * batch composing is handed to ItemComposeQuicklyDlg and then ItemRankUpQuickDlg.
 */
using Game.Config;
using DraroTia.Business;
using DraroTia;
using Swift;
using Swift.Lib;
using Swift.Server;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ItemRankUpDlg : MonoBehaviour
{
    private GameObject goMainTip;
    private GameObject goMatTip;
    private Transform tfAllContent;
    private Transform tfMainStuff;
    private Transform tfMatContent;
    private Button btnCompose;
    private Button btnBatchCompose;
    private Button btnBack;
    private Button btnInfo;

    private Toggle tgAll;
    private Toggle tgHj;
    private Toggle tgYf;
    private Toggle tgKz;
    private Toggle tgXz;
    private Toggle tgMfs;
    private Toggle tgWq;
    private Toggle tgYd;
    private Toggle tgJz;

    private Text txtName;

    /// <summary>
    /// 0 shows every category; any other value is compared with stInfo.sub_type in RefreshMatState.
    /// </summary>
    private int subtype;    //当前子类型
    /// <summary>
    /// Materials chosen for mainStuff, in click order; LoadEquipPanel fills its slots from index 0,
    /// and OnEquipClick caps the count at cost_num minus one.
    /// </summary>
    private List<Stuff> matStuffs = new List<Stuff>(); //材料
    /// <summary>
    /// Grid entry for each piece, filled by AddItem; RefreshMatState walks only this map, so pieces
    /// the coroutine has not loaded yet are not refreshed.
    /// </summary>
    private Dictionary<Stuff, RankUpItemCtrl> dicStuff = new Dictionary<Stuff, RankUpItemCtrl>();
    private Action closeEvent;

    private int oldID;  //合成前的装备ID;

    private Stuff mainStuff = null;

    void Awake()
    {
        UICtrlPair pair = GetComponent<UICtrlPair>();
        
        goMainTip = pair.GetCtrl("goMainTip");
        goMatTip = pair.GetCtrl("goMatTip");
        tfAllContent = pair.GetCtrlComponent<Transform>("tfAllContent");
        tfMainStuff = pair.GetCtrlComponent<Transform>("tfMainStuff");
        tfMatContent = pair.GetCtrlComponent<Transform>("tfMatContent");
        btnCompose = pair.GetCtrlComponent<Button>("btnCompose");
        btnBatchCompose = pair.GetCtrlComponent<Button>("btnBatchCompose");
        btnBack = pair.GetCtrlComponent<Button>("btnBack");
        btnInfo = pair.GetCtrlComponent<Button>("btnInfo");
        txtName = pair.GetCtrlComponent<Text>("txtName");

        tgAll = pair.GetCtrlComponent<Toggle>("tgAll");
        tgHj = pair.GetCtrlComponent<Toggle>("tgHj");
        tgYf = pair.GetCtrlComponent<Toggle>("tgYf");
        tgKz = pair.GetCtrlComponent<Toggle>("tgKz");
        tgXz = pair.GetCtrlComponent<Toggle>("tgXz");
        tgMfs = pair.GetCtrlComponent<Toggle>("tgMfs");
        tgWq = pair.GetCtrlComponent<Toggle>("tgWq");
        tgYd = pair.GetCtrlComponent<Toggle>("tgYd");
        tgJz = pair.GetCtrlComponent<Toggle>("tgJz");

        btnCompose.onClick.AddListener(OnBtnCompose);
        btnBatchCompose.onClick.AddListener(OnBatchCompose);
        // Runs the caller's close callback before hiding.
        btnBack.onClick.AddListener(() =>
        {
            if(closeEvent != null)
            {
                closeEvent();
            }
            gameObject.SetActive(false);
        });

        btnInfo.onClick.AddListener(() =>
        {
            GameObject go = DlgMgr.Instance.ShowDlg("RuleDlg", DlgGroup.Middle, null);
            RuleDlg dlg = go.GetComponent<RuleDlg>();
            dlg.SetData(RuleType.RankUp);
        });

        // Each toggle listener fires on both on and off changes: subtype changes only when a
        // toggle turns on, but the selection is dropped and the view redrawn either way.
        tgAll.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn) subtype = 0;
            mainStuff = null;
            RefreshState();
        });
        tgHj.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn) subtype = 7;
            mainStuff = null;
            RefreshState();
        });
        tgYf.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn) subtype = 2;
            mainStuff = null;
            RefreshState();
        });
        tgXz.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn) subtype = 4;
            mainStuff = null;
            RefreshState();
        });
        tgMfs.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn) subtype = 5;
            mainStuff = null;
            RefreshState();
        });
        tgWq.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn) subtype = 1;
            mainStuff = null;
            RefreshState();
        });
        tgYd.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn) subtype = 8;
            mainStuff = null;
            RefreshState();
        });
        tgJz.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn) subtype = 3;
            mainStuff = null;
            RefreshState();
        });
        tgKz.onValueChanged.AddListener((bool isOn) =>
        {
            if (isOn) subtype = 6;
            mainStuff = null;
            RefreshState();
        });

    }
    
    public void SetData(string token = null, Action closeEvent = null)
    {
        // If tgAll was off, turning it on fires its listener and clears the selection; LoadPanel
        // runs afterwards so the main piece taken from the token is not wiped.
        tgAll.isOn = true;
        this.closeEvent = closeEvent;
        LoadPanel(token);
    }

    private void LoadPanel(string token)
    {
        Stuff stuff = null;
        // A null token starts with no main piece selected.
        if (token != null)
        {
            stuff = PlayerMgr.Instance.Player.StuffMgr.GetStuff(token);
        }
        mainStuff = stuff;
        matStuffs.Clear();
        // The grid is rebuilt from scratch, so the old entry map is dropped before LoadMatPanel
        // refills it.
        dicStuff.Clear();

        LoadEquipPanel();
        LoadMatPanel();
    }

    private void LoadPanel()
    {
        LoadPanel(null);
    }

    private void RefreshState()
    {
        // Materials only make sense for a main piece, so they are discarded when none is chosen
        // and kept otherwise, so the grid and the slots can show them.
        if (mainStuff == null)
        {
            matStuffs.Clear();
        }

        RefreshMatState();
        LoadEquipPanel();
    }

    //加载装备部分
    private void LoadEquipPanel()
    {
        // Both upper containers are rebuilt on every refresh; until a main piece with a recipe is
        // found, the main tip stays visible and the name stays empty.
        GameObjectUtil.ClearChildren(tfMainStuff);
        GameObjectUtil.ClearChildren(tfMatContent);
        txtName.text = string.Empty;

        goMainTip.SetActive(true);
        goMatTip.SetActive(false);

        if (mainStuff == null)
            return;

        // A main piece with no compose recipe leaves the upper panel in its empty state.
        ItemComposeInfo rankInfo = ConfigMgr.Instance.GetItemComposeInfo(mainStuff.id);
        if (rankInfo == null)
            return;

        GameObject obj = DlgMgr.Instance.LoadDlg("Ctrl/ItemRankUp", tfMainStuff);
        RankUpItemCtrl ctrl = obj.GetComponent<RankUpItemCtrl>();
        ctrl.SetData(mainStuff.Token, ComposeState.noSelect, OnItemClick);
        obj.GetComponent<Transform>().localScale = new Vector3(1.3f, 1.3f, 1.3f);

        // The main piece counts as one of the cost_num copies, so cost_num 3 gives two slots; with
        // one material chosen, slot 0 shows it and slot 1 shows a plus placeholder for the same
        // item id.
        for (int i = 0; i < rankInfo.cost_num - 1; i++)
        {
            obj = DlgMgr.Instance.LoadDlg("Ctrl/ItemRankUp", tfMatContent);
            ctrl = obj.GetComponent<RankUpItemCtrl>();
            if (i < matStuffs.Count)
            {
                ctrl.SetData(matStuffs[i].Token, ComposeState.noSelect, OnItemClick);
            }
            else
            {
                // Placeholders get no click handler.
                ctrl.SetData(mainStuff.id, ComposeState.plus);
            }
        }

        RankInfo info = ConfigMgr.Instance.GetRankInfo(mainStuff.stInfo.rank);
        txtName.text = string.Format("<color=#{0}>{1}</color>", info.color, mainStuff.stInfo.name);

        goMainTip.SetActive(false);
        goMatTip.SetActive(true);
    }

    //加载材料部分
    private void LoadMatPanel()
    {
        GameObjectUtil.ClearChildren(tfAllContent);
        List<Stuff> lst = new List<Stuff>();
        foreach (Stuff item in PlayerMgr.Instance.Player.StuffMgr.Values)
        {
            // Only type 100 items with a non-zero compose flag are listed; canCompose is stored on
            // each piece here so Sort can read it.
            if (item.stInfo.type != 100)
                continue;

            if (item.stInfo.compose == 0)
                continue;

            lst.Add(item);
            item.canCompose = bnCommonHelper.CheckStuffCanCompose(PlayerMgr.Instance.Player, item.Token);
        }

        lst.Sort(Sort);

        // Loading continues over later frames, so dicStuff stays incomplete until the coroutine
        // finishes.
        StartCoroutine(LoadStuff(lst));
    }

    //刷新材料部分状态
    private void RefreshMatState()
    {
        foreach(var pair in dicStuff)
        {
            Stuff stuff = pair.Key;
            RankUpItemCtrl ctrl = pair.Value;
            // Pieces outside the chosen category are hidden but stay in dicStuff, so their
            // controls are reused on the next filter change.
            if(subtype != 0 && stuff.stInfo.sub_type != subtype)
            {
                ctrl.gameObject.SetActive(false);
                continue;
            }

            ctrl.gameObject.SetActive(true);

            // With no main piece, every visible entry is clickable and gets a red point when
            // CheckStuffCanCompose allows it.
            if (mainStuff == null)
            {
                ctrl.SetData(stuff.Token, ComposeState.noSelect, OnEquipClick);
                if (bnCommonHelper.CheckStuffCanCompose(PlayerMgr.Instance.Player, stuff.Token))
                {
                    ctrl.SetRedPoint(true);
                }
            }
            else
            {
                // Once a main piece is chosen, only copies with its id stay clickable: the main
                // piece, chosen materials and unchosen copies each get their own state, and every
                // other item is locked and gets no handler.
                ctrl.SetRedPoint(false);
                if (stuff == mainStuff)
                {
                    ctrl.SetData(stuff.Token, ComposeState.mainSelect, OnEquipClick);
                }
                else if (stuff.id != mainStuff.id)
                {
                    ctrl.SetData(stuff.Token, ComposeState.locked);
                }
                else if (matStuffs.IndexOf(stuff) >= 0)
                {
                    ctrl.SetData(stuff.Token, ComposeState.matSelect, OnEquipClick);
                }
                else
                {
                    ctrl.SetData(stuff.Token, ComposeState.matNoSelect, OnEquipClick);
                }

            }
        }
    }

    //分帧加载装备
    private IEnumerator LoadStuff(List<Stuff> lst, int index = 0)
    {
        if (index >= lst.Count)
            yield break;

        // Adds up to 30 entries per pass; for 75 pieces the passes cover indexes 0 to 29, 30 to 59
        // and 60 to 74.
        int count = Math.Min(index + 30, lst.Count);

        for (int i = index; i < count; i++)
        {
            AddItem(lst[i]);
        }
        index = count;

        // Each batch refreshes the whole grid so the new entries pick up the current filter and
        // selection.
        RefreshState();

        yield return new WaitForEndOfFrame();
        // Yielding the nested iterator makes the outer coroutine wait for the remaining batches.
        yield return LoadStuff(lst, index);
    }

    //装备排序
    private int Sort(Stuff a, Stuff b)
    {
        PlayerData player = PlayerMgr.Instance.Player;
        int rslt = 0;   //排序结果

        // Order: pieces that can compose come first, then higher reward_item, higher stInfo.sort,
        // lower id, and finally used pieces before unused ones; two composable copies with the
        // same id are separated only by Used.
        rslt = b.canCompose.CompareTo(a.canCompose);

        if (rslt == 0)
        {
            ItemComposeInfo infoa = ConfigMgr.Instance.GetItemComposeInfo(a.id);
            ItemComposeInfo infob = ConfigMgr.Instance.GetItemComposeInfo(b.id);
            // A missing recipe on either side makes the pair compare equal, and the later keys are
            // skipped.
            if (infoa == null || infob == null)
                return 0;
            rslt = infob.reward_item.CompareTo(infoa.reward_item);
        }

        if (rslt == 0)
        {
            rslt = b.stInfo.sort.CompareTo(a.stInfo.sort);
        }

        if (rslt == 0)
        {
            rslt = a.id.CompareTo(b.id);
        }

        if (rslt == 0)
        {
            rslt = b.Used.CompareTo(a.Used);
        }

        return rslt;
    }

    //添加一个装备Item
    private void AddItem(Stuff item)
    {
        GameObject obj = DlgMgr.Instance.LoadDlg("Ctrl/ItemRankUp", tfAllContent);
        RankUpItemCtrl ctrl = obj.GetComponent<RankUpItemCtrl>();

        ctrl.SetData(item.Token, ComposeState.noSelect, OnEquipClick);
        // Add throws if the same piece is added twice; LoadPanel clears dicStuff before the grid
        // is reloaded.
        dicStuff.Add(item, ctrl);
    }

    //主装备按钮点击
    private void OnItemClick(RankUpItemCtrl ctrl)
    {
        // Handles clicks in the upper panel: clicking the main piece clears the whole selection,
        // and clicking a material removes only that material.
        Stuff stuff = PlayerMgr.Instance.Player.StuffMgr.GetStuff(ctrl.token);

        if (stuff == null)
            return;

        if (mainStuff == stuff)
        {
            mainStuff = null;
            RefreshState();
        }
        else if (matStuffs.IndexOf(stuff) >= 0)
        {
            matStuffs.Remove(stuff);
            RefreshState();
        }
    }

    //装备按钮点击
    private void OnEquipClick(RankUpItemCtrl ctrl)
    {
        string token = ctrl.token;
        PlayerData player = PlayerMgr.Instance.Player;

        Stuff stuff = player.StuffMgr.GetStuff(token);

        if (stuff == null)
            return;

        // Pieces with no recipe ignore clicks.
        ItemComposeInfo info = ConfigMgr.Instance.GetItemComposeInfo(stuff.id);

        if (info == null)
            return;

        //空选择状态
        if (mainStuff == null)
        {
            // The first click picks a main piece only if it is composable and its recipe has a
            // non-zero reward_item.
            if (stuff.stInfo.compose == 0 || info.reward_item == 0)
            {
                //装备暂时不能合成
                return;
            }

            mainStuff = stuff;
            matStuffs.Clear();
            RefreshState();
            return;
        }
        else
        {
            // With a main piece chosen, other ids are ignored and clicking the main piece clears
            // the selection. A chosen material is released when clicked, and another copy is added
            // only while fewer than cost_num minus one materials are chosen; any further clicks do
            // nothing.
            if (stuff.id != mainStuff.id)
                return;

            if (stuff == mainStuff)
            {
                mainStuff = null;
                RefreshState();
                return;
            }

            if (matStuffs.IndexOf(stuff) >= 0)
            {
                matStuffs.Remove(stuff);
                RefreshState();
                return;
            }

            if(matStuffs.Count < info.cost_num - 1)
            {
                matStuffs.Add(stuff);
                RefreshState();
                return;
            }
        }
    }

    //确定合成
    private void OnBtnCompose()
    {
        if (mainStuff == null)
            return;
        
        ItemComposeInfo compose = ConfigMgr.Instance.GetItemComposeInfo(mainStuff.id);

        // Sends only when every material slot is filled.
        if (matStuffs.Count != compose.cost_num - 1)
            return;

        Dbase args = new Dbase();
        StringBuilder strb = new StringBuilder();
        for (int i = 0; i < matStuffs.Count; i++)
        {
            // Tokens are joined with &, so materials a and b give "a&b", and a single material
            // gives just its own token.
            strb.Append(matStuffs[i].Token);
            if (i != matStuffs.Count - 1)
                strb.Append("&");
        }

        args.Add("mainToken", mainStuff.Token);
        args.Add("matToken", strb.ToString());

        GameSession.Instance.SendAsyn(3203, args, ComposeCallback, true, 4000L, false);
        // The id is kept for the success dialog because the reload after composing clears
        // mainStuff.
        oldID = mainStuff.id;
    }

    private void ComposeCallback(Dbase args)
    {
        if (RpcResponseUtil.IsSuccessAll(args))
        {

            List<Dbase> lstBouns = args.QueryList<Dbase>("bonusLst");

            // Reward text is shown only when the bonus list is non-empty.
            if (lstBouns.Count > 0)
            {
                string strTip = bnRewardHelper.GetRewardStr(lstBouns);
                SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(strTip);
            }

            GameObject obj = DlgMgr.Instance.ShowDlg("ItemRankUpSucDlg", DlgGroup.Middle, null);
            ItemRankUpSucDlg ctrl = obj.GetComponent<ItemRankUpSucDlg>();
            ctrl.SetData(oldID);

            oldID = 0;
            // Reloads with no main piece, rebuilding the grid from the player's current stuff.
            LoadPanel();
            
            RedPointMgr.Instance.Perform("DlgPractice", null);
        }
        else
        {
            // On failure the selection is left as it was, so the player can try again.
            SingleInstance<MsgBoxMgr>.Instance.ShowOKMessage(string.Empty, RpcResponseUtil.Desc(args));
        }
    }

    //一键批量合成
    private void OnBatchCompose()
    {
        GameObject obj = DlgMgr.Instance.ShowDlg("ItemComposeQuicklyDlg", DlgGroup.Middle, null);
        ItemComposeQuicklyDlg ctrl = obj.GetComponent<ItemComposeQuicklyDlg>();
        if(ctrl != null)
        {
            // The quick dialog passes the chosen category keys back to BatchComposeCallback.
            ctrl.SetData(BatchComposeCallback);
        }
    }

    //一键批量合成合成回调
    private void BatchComposeCallback(List<int> lstType)
    {
        GameObject obj = DlgMgr.Instance.ShowDlg("ItemRankUpQuickDlg", DlgGroup.Middle, null);
        var ctrl = obj.GetComponent<ItemRankUpQuickDlg>();
        if (ctrl != null)
        {
            // The selection is dropped, and LoadPanel is passed to the second dialog as its
            // callback.
            mainStuff = null;
            ctrl.SetData(lstType, LoadPanel);
        }     
    }
}
