/*
 * Shows the result of one cultivation session from a Dbase: the elapsed time, the age, and the
 * values for each attribute. SetData fills the labels, and the OK button hands that same Dbase
 * back to the stored close callback before hiding the tip.
 */
using Swift.Lib;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 修炼提示
/// </summary>
public class GrowTipDlg : MonoBehaviour
{
    private Text txtTime;
    private Text txtAge;
    private Text txtNeili;
    private Text txtQixue;
    private Text txtGongji;
    private Text txtFangyu;
    private Text txtBingqi;
    private Text txtWaigong;
    private Text txtNeigong;

    private Button btnOK;

    private Action<Dbase> closeEvent;
    private Dbase db;

    void Awake()
    {
        var ucp = GetComponent<UICtrlPair>();
        txtTime = ucp.GetCtrlComponent<Text>("txtTime");
        txtAge = ucp.GetCtrlComponent<Text>("txtAge");

        txtNeili = ucp.GetCtrlComponent<Text>("txtNeili");
        txtQixue = ucp.GetCtrlComponent<Text>("txtQixue");

        txtGongji = ucp.GetCtrlComponent<Text>("txtGongji");
        txtFangyu = ucp.GetCtrlComponent<Text>("txtFangyu");
        txtBingqi = ucp.GetCtrlComponent<Text>("txtBingqi");

        txtWaigong = ucp.GetCtrlComponent<Text>("txtWaigong");
        txtNeigong = ucp.GetCtrlComponent<Text>("txtNeigong");
        btnOK = ucp.GetCtrlComponent<Button>("btnOK");

        btnOK.onClick.AddListener(OnBtnOK);
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void SetData(Dbase db, Action<Dbase> closeEvent)
    {
        // A missing or empty result hides the tip at once, before the callback and data are
        // stored, so this call shows nothing and keeps no callback.
        if (db == null || db.Count == 0)
        {
            gameObject.SetActive(false);
            return;
        }
        this.closeEvent = closeEvent;
        this.db = db;

        // The stored time is divided by 1000 with long integer division before formatting, so any
        // remainder is dropped.
        txtTime.text = DlgHelper.GetTimeDescHM_CN(db.QueryLong("time") / 1000);
        var age = db.QueryInt("age");
        var agecycle = db.QueryInt("agecycle");
        // With years the text shows years and days, e.g. age 2 and agecycle 30 give 2年30天; with
        // age 0 only days appear, e.g. 30天.
        if (age > 0)
        {
            txtAge.text = string.Format(LanguageMgr.Instance.GetText("GROWTIPDLG_54", "{0}年{1}天"), age, agecycle);
        }
        else
        {
            txtAge.text = string.Format("{0}天", agecycle);
        }

        txtNeili.text = db.QueryInt("neili").ToString();
        txtQixue.text = db.QueryInt("qixue").ToString();

        txtGongji.text = db.QueryInt("gj").ToString();
        txtFangyu.text = db.QueryInt("fy").ToString();
        txtBingqi.text = db.QueryInt("bq").ToString();

        txtWaigong.text = db.QueryInt("wg").ToString();
        txtNeigong.text = db.QueryInt("ng").ToString();
    }

    private void OnBtnOK()
    {
        // The callback receives the same Dbase that filled the labels.
        closeEvent?.Invoke(db);
        gameObject.SetActive(false);
    }
}
