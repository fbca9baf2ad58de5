/*
 * Shows two leaderboards, picked by toggles: type 1 (force) and type 2 (exploration). Turning a
 * toggle on calls SetData, which sends a ranking request through RefreshRankList. The reply
 * refreshes the cached lists, the guids and the player's own ranks. ShowInfo then takes the cache
 * for the current type, fills up to 50 row items, and ShowMyself fills a separate row for the
 * local player. Later requests send the cached guids back, and only a reply with update set to 1
 * replaces the caches, so switching boards can redraw from earlier data.
 */
using Game.Config;
using DraroTia;
using Swift.Lib;
using Swift.Server;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RankingDlg : MonoBehaviour {
    private Button btnBack;
    private Toggle tgForce; //战力排行榜
    private Toggle tgPassCell; //探索度排行榜

    private List<RankingItemCtrl> lstRankItem = new List<RankingItemCtrl>();
    private Transform tfContent;
    private GameObject goItem;
    private int type = 1; //排行榜类型：战力1、探索度2等
    private Text txtType;

    private RankingItemCtrl myRankingItem;
    /// <summary>
    /// These hold the last guid returned for each board and are sent with the next request of that
    /// type. They stay empty until a reply carries them.
    /// </summary>
    private string guid_fs = string.Empty;
    private string guid_pc = string.Empty;

    List<Dbase> rankList;
    int myrank = -1;

    List<Dbase> rankForceScore;
    List<Dbase> rankPassedCells;
    /// <summary>
    /// These stay -1 until the server sends a rank, and RankingItemCtrl shows -1 as not ranked.
    /// </summary>
    int rankF = -1;
    int rankP = -1;

    void Awake() {

        UICtrlPair pair = GetComponent<UICtrlPair>();

        btnBack = pair.GetCtrlComponent<Button>("btnBack");

        tgForce = pair.GetCtrlComponent<Toggle>("tgForce");
        tgPassCell = pair.GetCtrlComponent<Toggle>("tgPassCell");
        tfContent = pair.GetCtrlComponent<Transform>("tfContent");
        txtType = pair.GetCtrlComponent<Text>("txtType");
        goItem = pair.GetCtrl("goItem");
        myRankingItem = pair.GetCtrlComponent<RankingItemCtrl>("myRankingItem");


        tgForce.onValueChanged.AddListener(
            (isOn) => {
                if (isOn) {
                    type = 1;
                    SetData(type);
                }
            }
        );

        tgPassCell.onValueChanged.AddListener(
            (isOn) => {
                if (isOn) {
                    type = 2;
                    SetData(type);
                }
            }
        );

        btnBack.onClick.AddListener(
            () => {
                this.gameObject.SetActive(false);
            }
            );

  
    }

    /// <summary>
    /// The main top bar is shown through named events while this dialog is open and hidden again
    /// when it closes.
    /// </summary>
    private void OnEnable() {
        EventSystemManager.Instance.Execute("ShowMainTopBar", null);
    }

    private void OnDisable() {
        EventSystemManager.Instance.Execute("HideMainTopBar", null);
    }

    /// <summary>
    /// Any type other than 1 or 2, including the default 0, falls back to type 1 and its toggle.
    /// </summary>
    public void SetData(int type = 0)  {
        this.type = type;
        Toggle tg = null;
        switch (type) {
            case 1:
                tg = tgForce;
                break;
            case 2:
                tg = tgPassCell;
                break;
            default:
                this.type = 1;
                tg = tgForce;
                break;
        }

        // Turning the toggle on fires its listener, which calls SetData again with the toggle now
        // on and refreshes from that call. Returning here stops a second request from being sent.
        if (!tg.isOn) {
            tg.isOn = true;
            return;
        }

        RefreshRankList();
    }


    void RefreshRankList() {

        // A request always carries the type, plus guid_fs for type 1 or guid_pc for type 2.
        Dbase db = new Dbase();
        db.Add("type", type);
        switch (type) {
            case 1:
                db.Add("guid", guid_fs);
                break;
            case 2:
                db.Add("guid", guid_pc);
                break;
        }

        GameSession.Instance.SendAsyn(
            3004,
            db,
            (res) => {
                if (!RpcResponseUtil.IsSuccessAll(res)) {
                    MsgBoxMgr.Instance.ShowTipMessage(RpcResponseUtil.Desc(res));
                    return;
                }

                // If update is not 1, the caches are kept and only redrawn. If update is 1, any
                // key missing from the reply keeps its old cached value.
                int update = res.QueryInt("update");
                if (update == 1) {
                    guid_fs = res.ContainsKey("guid_fs") ? res.QueryString("guid_fs") : guid_fs;
                    guid_pc = res.ContainsKey("guid_pc") ? res.QueryString("guid_pc") : guid_pc;
                    rankForceScore = res.ContainsKey("fsR") ? res.QueryList<Dbase>("fsR") : rankForceScore;
                    rankPassedCells = res.ContainsKey("pclsR") ? res.QueryList<Dbase>("pclsR") : rankPassedCells;
                    rankF = res.ContainsKey("rankF") ? res.QueryInt("rankF") : rankF;
                    rankP = res.ContainsKey("rankP") ? res.QueryInt("rankP") : rankP;
                }

                ShowInfo();
            },
            true,
            4000L,
            false
            );
    }

    void ShowInfo() {
        switch (type) {
            case 1:
                rankList = rankForceScore;
                myrank = rankF;
                txtType.text = LanguageMgr.Instance.GetText("RANKINGDLG_146", "战力");
                break;
            case 2:
                rankList = rankPassedCells;
                myrank = rankP;
                txtType.text = LanguageMgr.Instance.GetText("RANKINGDLG_151", "探索度");
                break;
        }
        // When no list is cached for this type yet, for example when the first reply did not have
        // update set to 1, the server is asked again and nothing is drawn.
        if (rankList == null) {
            RefreshRankList();
            return;
        }
       
        // Rows are rebuilt only when the child count differs from the list size. For example, 30
        // entries with 30 children reuse the rows, while 30 entries with 20 children clear them
        // and create 30 new ones.
        if (tfContent.childCount != rankList.Count) {
            GameObjectUtil.ClearChildren(tfContent);
            lstRankItem.Clear();
            // At most 50 rows are created, so the fill loop below, which is bounded by
            // lstRankItem, reads only the first 50 entries.
            for (int i = 0; i < Math.Min(50, rankList.Count); i++) {
                GameObject itemGo = GameObjectUtil.CreateItem(goItem, tfContent);
                lstRankItem.Add(itemGo.GetComponent<RankingItemCtrl>());
            }
        }

        for (int i = 0; i < lstRankItem.Count; i++) {
            // The rank shown is the 1-based position in the server's list.
            lstRankItem[i].SetData(type, rankList[i], i + 1);
        }
        ShowMyself();
    }

    private void ShowMyself() {
        // The entry is built with the same keys that RankingItemCtrl.ShowInfo reads, taken from
        // the local player's profile. It is shown with myrank, which may be -1.
        Dbase db = new Dbase();
        PlayerData player = PlayerMgr.Instance.Player;

        db.Add("guid", player.Guid);
        db.Add("name", player.Profile.Name);
        db.Add("fs", player.Profile.ForceScore);
        db.Add("pcls", player.Profile.PassedCells);
        db.Add("nl", player.Profile.NeiliID);

        myRankingItem.SetData(type, db, myrank);
    }
}
