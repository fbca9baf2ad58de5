/*
 * Shows another player's hero profile from one Dbase record: name and stats as text, a portrait
 * picked by age, worn equipment placed into slot containers, three skills with the chance of
 * chaining each pair, and a button that starts a PVP battle against that player. Awake resolves
 * every control by name through UICtrlPair and builds the slot-type-to-container map. It must
 * therefore run before SetData, which stores the record and redraws all three sections. Each load
 * step clears its containers before filling them, so calling SetData again replaces the earlier
 * items instead of adding to them. While the dialog is active, the main top bar is hidden through
 * the event system.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Swift;
using Swift.Lib;
using Swift.Server;
using DraroTia;
using Game.Config;
using DraroTia.Battle;
using DraroTia.Business;

public class DlgOtherHeroInfo : MonoBehaviour
{
    Transform tfE1;
    Transform tfE2;
    Transform tfE3;
    Transform tfE4;
    Transform tfE5;
    Transform tfE6;
    Transform tfE7;
    Transform tfE8;

    Transform tfS1;
    Transform tfS2;
    Transform tfS3;

    Text txtNeili;
    Text txtName;
    Text txtAge;
    Text txtForce;
    Text txtSkillCombol1;
    Text txtSkillCombol2;
    Text txtNlExp;

    Text txtQixue;
    Text txtGongji;
    Text txtFangyu;
    Text txtXiangong;
    Text txtBing;
    Text txtDian;
    Text txtHuo;
    Text txtIP;

    Image imgHero;
    Image imgCombol1;
    Image imgCombol2;

    Button btnFight;
    Button btnBack;

    void Awake()
    {
        UICtrlPair pair = GetComponent<UICtrlPair>();

        tfE1 = pair.GetCtrlComponent<Transform>("tf1");
        tfE2 = pair.GetCtrlComponent<Transform>("tf2");
        tfE3 = pair.GetCtrlComponent<Transform>("tf3");
        tfE4 = pair.GetCtrlComponent<Transform>("tf4");
        tfE5 = pair.GetCtrlComponent<Transform>("tf5");
        tfE6 = pair.GetCtrlComponent<Transform>("tf6");
        tfE7 = pair.GetCtrlComponent<Transform>("tf7");
        tfE8 = pair.GetCtrlComponent<Transform>("tf8");
        tfS1 = pair.GetCtrlComponent<Transform>("tfS1");
        tfS2 = pair.GetCtrlComponent<Transform>("tfS2");
        tfS3 = pair.GetCtrlComponent<Transform>("tfS3");

        txtNeili = pair.GetCtrlComponent<Text>("txtNeili");
        txtName = pair.GetCtrlComponent<Text>("txtName");
        txtAge = pair.GetCtrlComponent<Text>("txtAge");
        txtForce = pair.GetCtrlComponent<Text>("txtForce");
        txtSkillCombol1 = pair.GetCtrlComponent<Text>("txtSC1");
        txtSkillCombol2 = pair.GetCtrlComponent<Text>("txtSC2");
        txtNlExp = pair.GetCtrlComponent<Text>("txtNlExp");

        txtQixue = pair.GetCtrlComponent<Text>("txtQixue");
        txtGongji = pair.GetCtrlComponent<Text>("txtGongji");
        txtFangyu = pair.GetCtrlComponent<Text>("txtFangyu");
        txtXiangong = pair.GetCtrlComponent<Text>("txtXiangong");
        txtBing = pair.GetCtrlComponent<Text>("txtBing");
        txtDian = pair.GetCtrlComponent<Text>("txtDian");
        txtHuo = pair.GetCtrlComponent<Text>("txtHuo");
        txtIP = pair.GetCtrlComponent<Text>("txtIP");

        imgHero = pair.GetCtrlComponent<Image>("imgHero");
        imgCombol1 = pair.GetCtrlComponent<Image>("imgCombol1");
        imgCombol2 = pair.GetCtrlComponent<Image>("imgCombol2");
        btnFight = pair.GetCtrlComponent<Button>("btnFight");
        btnBack = pair.GetCtrlComponent<Button>("btnBack");

        // Maps equipment subtype numbers to their containers out of sequence: type 1 goes to tfE2,
        // type 5 to tfE1, type 8 to tfE4. LoadEquip indexes this map with every type returned by
        // EquipSubtypeDefine.GetAllTypes, so a type outside 1–8 would throw KeyNotFoundException.
        dic = new Dictionary<int, Transform>();
        dic.Add(1, tfE2);
        dic.Add(2, tfE6);
        dic.Add(3, tfE3);
        dic.Add(4, tfE8);

        dic.Add(5, tfE1);
        dic.Add(6, tfE7);
        dic.Add(7, tfE5);
        dic.Add(8, tfE4);

        btnFight.onClick.AddListener(OnBtnFight);
        // Back only deactivates the object; OnDisable then sends ShowMainTopBar, restoring what
        // OnEnable hid.
        btnBack.onClick.AddListener(delegate ()
        {
            this.gameObject.SetActive(false);
        });
    }
    /// <summary>
    /// OnEnable and OnDisable form a pair, so every show or hide of this dialog toggles the main
    /// top bar once.
    /// </summary>
    private void OnEnable()
    {
        EventSystemManager.Instance.Execute("HideMainTopBar", null);
    }
    private void OnDisable()
    {
        EventSystemManager.Instance.Execute("ShowMainTopBar", null);
    }

    Dbase playerDb;
    Dictionary<int, Transform> dic;
    /// <summary>
    /// Entry point: the record is kept in playerDb because the equip, skill and fight handlers read
    /// it later, after SetData has returned.
    /// </summary>
    public void SetData(Dbase playerDb)
    {
        this.playerDb = playerDb;
        ShowInfo();
    }
    private void ShowInfo()
    {
        LoadProp();
        LoadEquip();
        LoadSkill();
    }
    private void LoadProp()
    {
        txtName.text = playerDb.QueryString("name");
        // Age and force are inserted into localized templates as strings; the IP line further down
        // does the same with DlgOtherHeroInfo_14.
        txtAge.text = string.Format(LanguageMgr.Instance.GetText("DlgOtherHeroInfo_1"), playerDb.QueryInt("age").ToString());
        txtNeili.text = ConfigHelper.GetNeiliDesc(playerDb.QueryInt("nl"));
        txtForce.text = string.Format(LanguageMgr.Instance.GetText("DlgOtherHeroInfo_2"), playerDb.QueryInt("force").ToString());
        txtNlExp.text = playerDb.QueryInt("nlexp").ToString();

        txtQixue.text = playerDb.QueryInt("qx").ToString();
        txtGongji.text = playerDb.QueryInt("gj").ToString();
        txtFangyu.text = playerDb.QueryInt("fy").ToString();
        txtXiangong.text = playerDb.QueryInt("af").ToString();
        txtBing.text = playerDb.QueryInt("bing").ToString();
        txtDian.text = playerDb.QueryInt("dian").ToString();
        txtHuo.text = playerDb.QueryInt("huo").ToString();

        txtIP.text = string.Format(LanguageMgr.Instance.GetText("DlgOtherHeroInfo_14"), playerDb.QueryString("ip"));

        // The portrait comes from the age bracket's drawing id, not from the record itself.
        AgeTitleInfo info = ConfigHelper.GetAgeInfo(playerDb.QueryInt("age"));
        imgHero.sprite = IconMgr.GetDrawing(info.drawing.ToString());
    }
    private void LoadEquip()
    {
        // For each slot type the container is cleared first. An item is added only when the record
        // has a key that is the type number as a string, such as "3". Its enhancement level is
        // read from "level3". The item sits at (0, -50) and is scaled to 0.92.
        List<int> types = EquipSubtypeDefine.GetAllTypes();
        for (int i = 0; i < types.Count; ++i)
        {
            int key = types[i];
            GameObjectUtil.ClearChildren(dic[key]);
            if (playerDb.ContainsKey(key.ToString()))
            {
                int sid = playerDb.QueryInt(key.ToString());
                int level = playerDb.QueryInt("level" + key.ToString());
                GameObject go = DlgMgr.Instance.LoadDlg("Ctrl/StuffItem", dic[key]);
                go.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -50);
                go.GetComponent<Transform>().localScale = new Vector3(0.92f, 0.92f, 1);
                // Shown with count 1 and the slot's level; a click goes to OnEquipClick, which
                // reads the stuff id and level back from the control.
                go.GetComponent<StuffItemCtrl>().SetData_Tmp(sid, 1, OnEquipClick, false, level);
            }
        }
    }
    private void OnEquipClick(StuffItemCtrl ctrl)
    {
        // The info dialog receives the clicked item's stuffID and level; nothing happens if the
        // loaded dialog has no DlgEquipInfo component.
        GameObject go = DlgMgr.Instance.ShowDlg("CommonInfo/DlgEquipInfo");
        DlgEquipInfo dlg = go.GetComponent<DlgEquipInfo>();
        if (dlg != null)
        { dlg.SetData_Tmp(ctrl.stuffID, string.Empty, false, null, false, ctrl.level); }
    }
    private void LoadSkill()
    {
        GameObjectUtil.ClearChildren(tfS1);
        GameObjectUtil.ClearChildren(tfS2);
        GameObjectUtil.ClearChildren(tfS3);
        // A skill id of 0 or below leaves its slot empty. The chain probabilities are still
        // computed from these ids whatever their value.
        int s1 = playerDb.QueryInt("s1");
        int s2 = playerDb.QueryInt("s2");
        int s3 = playerDb.QueryInt("s3");

        
        //计算技能概率
        int p12 = DraroTia.Battle.BattleCalc.CalcSkillProb(s1, s2, 1f);
        // CalcSkillProb returns hundredths of a percent, as the division by 100 and two decimals
        // show: 2550 displays as "25.50%". The second pair, s2→s3, uses factor 0.8 instead of 1.
        imgCombol1.sprite = IconMgr.GetProbability(p12);
        txtSkillCombol1.text = string.Format("{0:F2}%", p12 / 100f);

        int p23 = DraroTia.Battle.BattleCalc.CalcSkillProb(s2, s3, 0.8f);
        imgCombol2.sprite = IconMgr.GetProbability(p23);
        txtSkillCombol2.text = string.Format("{0:F2}%", p23 / 100f);

        //加载1技能
        if (s1 > 0)
        {
            // Each skill item reports its id to OnSkillItemClick, which opens the skill info
            // dialog.
            DlgMgr.Instance.LoadDlg("Ctrl/SkillItem", tfS1).GetComponent<SkillItemCtrl>().SetData_ID(s1, OnSkillItemClick);
        }
        //加载2技能
        if (s2 > 0)
        {
            DlgMgr.Instance.LoadDlg("Ctrl/SkillItem", tfS2).GetComponent<SkillItemCtrl>().SetData_ID(s2, OnSkillItemClick);
        }
        //加载3技能
        if (s3 > 0)
        {
            DlgMgr.Instance.LoadDlg("Ctrl/SkillItem", tfS3).GetComponent<SkillItemCtrl>().SetData_ID(s3, OnSkillItemClick);
        }
    }
    /// <summary>
    /// Mirrors OnEquipClick: shows DlgSkillInfo for the id, guarded by a null check on the
    /// component.
    /// </summary>
    private void OnSkillItemClick(int id)
    {
        GameObject go = DlgMgr.Instance.ShowDlg("CommonInfo/DlgSkillInfo");
        DlgSkillInfo dlg = go.GetComponent<DlgSkillInfo>();
        if (dlg != null)
        { dlg.SetData_ID(id); }
    }

    /// <summary>
    /// Type 1 is sent with the target guid, and a successful reply is used as the opponent's battle
    /// data.
    /// </summary>
    private void OnBtnFight()
    {
        Dbase param = new Dbase();
        string guid = playerDb.QueryString("guid");
        param.Add("guid", guid);
        param.Add("type", 1);
        // On failure the reply's description is shown and no battle starts. On success, the local
        // player's own battle data and the reply form the two sides. The battle runs here on the
        // client with the local side attacking first and isSimulate false. The finished report is
        // tagged "pvp" = 1 and passed to BattleDlg.
        GameSession.Instance.SendAsyn(3751, param, delegate (Dbase res) {
            if (!RpcResponseUtil.IsSuccessAll(res))
            {
                MsgBoxMgr.Instance.ShowTipMessage(RpcResponseUtil.Desc(res));
                return;
            }
            var data = bnCommonHelper.GetBattleDbase(PlayerMgr.Instance.Player);
            Dbase data1 = res;

            // The battle dialog is opened first but receives data only after RunBattle has
            // produced the report.
            var dlg = DlgMgr.Instance.ShowDlg("BattleDlg").GetComponent<BattleDlg>();
            var battle = PVPBattleMgr.NewBattle(data, data1, isAttackFirst: true, isSimulate: false);
            battle.RunBattle();
            var battleData1 = battle.report.GetData();
            battleData1.Add("pvp", 1);
            dlg.SetData(battleData1);
        });
    }
}
