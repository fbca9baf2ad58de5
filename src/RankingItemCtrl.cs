/*
 * Fills one leaderboard row from a Dbase entry: the name, a neili description, a coloured rank and
 * the value for the board type. It also lets the user open another player's hero info. RankingDlg
 * calls SetData for each list row and for the player's own row. SetData stores the entry and the
 * rank, and OnBtnCheck later uses the stored entry's guid to request that player's details.
 */
using Swift.Lib;
using Swift.Server;
using System;
using UnityEngine;
using UnityEngine.UI;

public class RankingItemCtrl : MonoBehaviour {
    private Text txtName;
    private Text txtRank;
    private Text txtNeili;
    private Text txtType; //显示类型：如战力
    private Text txtNum; //显示的值

    private Button btnCheck;

    private Dbase db;
    private int rank;

    void Awake() {
        UICtrlPair pair = GetComponent<UICtrlPair>();

        txtName = pair.GetCtrlComponent<Text>("txtName");
        txtRank = pair.GetCtrlComponent<Text>("txtRank");
        txtNeili = pair.GetCtrlComponent<Text>("txtNeili");
        txtType = pair.GetCtrlComponent<Text>("txtType");
        txtNum = pair.GetCtrlComponent<Text>("txtNum");

        btnCheck = pair.GetCtrlComponent<Button>("btnCheck");
        // The check button is optional on this row, so every use of it checks for null first.
        if (btnCheck != null) {
            btnCheck.onClick.AddListener(
                OnBtnCheck
            );
        }
    }

    public void SetData(int type, Dbase db, int rank) {
        this.db = db;
        this.rank = rank;

        ShowInfo(type);
    }

    void ShowInfo(int type) {
        string guid = db.QueryString("guid");
        string name = db.QueryString("name");
        int fs = db.QueryInt("fs");
        int pcls = db.QueryInt("pcls");
        int nl = db.QueryInt("nl");

        txtName.text = name;
        txtNeili.text = global::Game.Config.ConfigHelper.GetNeiliDesc(nl);
        txtRank.text = rank.ToString();
        if (btnCheck != null) {
            // The button is hidden on the local player's own entry, so only other players' rows
            // can be opened.
            btnCheck.gameObject.SetActive(guid != PlayerMgr.Instance.Player.Guid);
        }

        // Ranks 1 to 3 each get their own colour. A rank of -1 replaces the number with a
        // localized not-ranked text. Any other rank uses the default colour.
        switch (rank) {
            case 1:
                DlgHelper.ChangeColor(txtRank, "FF696B");
                break;
            case 2:
                DlgHelper.ChangeColor(txtRank, "EDE166");
                break;
            case 3:
                DlgHelper.ChangeColor(txtRank, "B575E3");
                break;
            case -1:
                DlgHelper.ChangeColor(txtRank, "FFFFFF");
                txtRank.text = LanguageMgr.Instance.GetText("RANKINGITEMCTRL_70", "未上榜");
                break;
            default:
                DlgHelper.ChangeColor(txtRank, "D3D3CF");
                break;
        }

        // Types other than 1 and 2 leave the type and value texts as they were.
        switch(type) {
            case 1:
                txtType.text = LanguageMgr.Instance.GetText("RANKINGITEMCTRL_80", "总战力");
                txtNum.text = fs.ToString();
                break;
            case 2:
                txtType.text = LanguageMgr.Instance.GetText("RANKINGDLG_151", "探索度");
                txtNum.text = pcls.ToString();
                break;
        }

    }

    private void OnBtnCheck() {
        Dbase rpc = new Dbase();
        // The request asks with type 0 for the stored entry's guid. On success the reply is passed
        // unchanged to the other-hero dialog, if that component is found.
        rpc.Add("type", 0);
        rpc.Add("guid", db.QueryString("guid"));

        GameSession.Instance.SendAsyn(
            3751,
            rpc,
            (res) => {
                if (!RpcResponseUtil.IsSuccessAll(res)) {
                    MsgBoxMgr.Instance.ShowTipMessage(RpcResponseUtil.Desc(res));
                    return;
                }

                GameObject go = DlgMgr.Instance.ShowDlg("Hero/DlgOtherHeroInfo", DlgGroup.Middle, null);
                DlgOtherHeroInfo dlg = go.GetComponent<DlgOtherHeroInfo>();
                if (dlg != null) {
                    dlg.SetData(res);
                }
            },
            true,
            4000L,
            false
        );
    }
}
