/*
 * Shows the player's aptitude values and the current hero's combat stats in one panel, and opens a
 * tooltip for any stat row that is clicked. Awake finds every Text and the back button through the
 * UICtrlPair on the same object. It then maps each text's parent row to a numeric id and attaches
 * a pointer-click listener to each row. SetData must run after Awake to fill the texts.
 * OnPropClick reads the shared map to get the row's id, looks up its name and description in
 * config, and shows them in a TipDlg.
 */
using System.Collections.Generic;
using Game.Config;
using DraroTia.Business;
using DraroTia;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;


public class AttributeDetails : MonoBehaviour
{
    Text txtQXZZ;
    Text txtGJZZ;
    Text txtFYZZ;
    Text txtBQZZ;
    Text txtWGZZ;
    Text txtNGZZ;
    Text txtQX;
    Text txtNeili;
    Text txtQuick;
    Text txtGJ;
    Text txtCritical;
    Text txtHit;
    Text txtBQ;
    Text txtWG;
    Text txtNG;
    Text txtFY;
    Text txtDodge;
    Text txtBlock;
    Text txtCtcp;
    Text txtBQProtect;
    Text txtWGProtect;
    Text txtNGProtect;
    Button BackBtn;
    /// <summary>
    /// Maps each stat row (the parent of its Text) to the id passed to ConfigMgr.GetLootTypeInfo
    /// when that row is clicked; it is filled once in Awake and only read afterwards.
    /// </summary>
    private Dictionary<GameObject, int> dic;

    void Awake()
    {
        var p = GetComponent<UICtrlPair>();
        txtQXZZ = p.GetCtrlComponent<Text>("txtQXZZ");
        txtGJZZ = p.GetCtrlComponent<Text>("txtGJZZ");
        txtFYZZ = p.GetCtrlComponent<Text>("txtFYZZ");
        txtBQZZ = p.GetCtrlComponent<Text>("txtBQZZ");
        txtWGZZ = p.GetCtrlComponent<Text>("txtWGZZ");
        txtNGZZ = p.GetCtrlComponent<Text>("txtNGZZ");
        txtQX = p.GetCtrlComponent<Text>("txtQX");
        txtNeili = p.GetCtrlComponent<Text>("txtNeili");
        txtQuick = p.GetCtrlComponent<Text>("txtQuick");
        txtGJ = p.GetCtrlComponent<Text>("txtGJ");
        txtCritical = p.GetCtrlComponent<Text>("txtCritical");
        txtHit = p.GetCtrlComponent<Text>("txtHit");
        txtBQ = p.GetCtrlComponent<Text>("txtBQ");
        txtWG = p.GetCtrlComponent<Text>("txtWG");
        txtNG = p.GetCtrlComponent<Text>("txtNG");
        txtFY = p.GetCtrlComponent<Text>("txtFY");
        txtDodge = p.GetCtrlComponent<Text>("txtDodge");
        txtBlock = p.GetCtrlComponent<Text>("txtBlock");
        txtCtcp = p.GetCtrlComponent<Text>("txtCtcp");
        txtBQProtect = p.GetCtrlComponent<Text>("txtBQProtect");
        txtWGProtect = p.GetCtrlComponent<Text>("txtWGProtect");
        txtNGProtect = p.GetCtrlComponent<Text>("txtNGProtect");
        BackBtn = p.GetCtrlComponent<Button>("BackBtn");

        // The back button only hides the panel, so the object stays alive and Awake does not run
        // again when it is shown later; listeners are therefore not added twice.
        BackBtn.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
        });

        // Keys are the parent rows rather than the Text objects, because the click listener sits
        // on the row. Each Text must have its own parent, since Dictionary.Add throws on a
        // repeated key.
        dic = new Dictionary<GameObject, int>();
        dic.Add(txtQXZZ.transform.parent.gameObject, 101);
        dic.Add(txtGJZZ.transform.parent.gameObject, 102);
        dic.Add(txtFYZZ.transform.parent.gameObject, 103);
        dic.Add(txtBQZZ.transform.parent.gameObject, 104);
        dic.Add(txtWGZZ.transform.parent.gameObject, 105);
        dic.Add(txtNGZZ.transform.parent.gameObject, 106);
        dic.Add(txtQX.transform.parent.gameObject, 111);
        dic.Add(txtNeili.transform.parent.gameObject, 200);
        dic.Add(txtQuick.transform.parent.gameObject, 201);
        dic.Add(txtGJ.transform.parent.gameObject, 112);
        dic.Add(txtCritical.transform.parent.gameObject, 208);
        dic.Add(txtHit.transform.parent.gameObject, 205);
        dic.Add(txtBQ.transform.parent.gameObject, 114);
        dic.Add(txtWG.transform.parent.gameObject, 115);
        dic.Add(txtNG.transform.parent.gameObject, 116);
        dic.Add(txtFY.transform.parent.gameObject, 113);
        dic.Add(txtDodge.transform.parent.gameObject, 206);
        dic.Add(txtBlock.transform.parent.gameObject, 207);
        dic.Add(txtCtcp.transform.parent.gameObject, 209);
        dic.Add(txtBQProtect.transform.parent.gameObject, 202);
        dic.Add(txtWGProtect.transform.parent.gameObject, 203);
        dic.Add(txtNGProtect.transform.parent.gameObject, 204);
        foreach (GameObject go in dic.Keys)
        {
            // There is one listener per row, and all of them lead to OnPropClick, which tells the
            // rows apart only through the dictionary.
            EventTriggerListener.Get(go).onPointerClick.AddListener(OnPropClick);
        }
    }
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

	public void SetData()
	{
		// Aptitudes come from the player profile, while every other stat comes from the hero
		// returned by HeroMgr.GetHero. With no hero, the method returns before touching any text,
		// so values from an earlier call stay on screen.
		PlayerData player = PlayerMgr.Instance.Player;
		Hero hero = player.HeroMgr.GetHero();
		if (hero == null)
			return;
		
        txtQXZZ.text = player.Profile.QiXueZiZhi.ToString();
        txtGJZZ.text = player.Profile.GongJiZiZhi.ToString();
        txtFYZZ.text = player.Profile.FangYuZiZhi.ToString();
        txtBQZZ.text = player.Profile.BingQiZiZhi.ToString();
        txtWGZZ.text = player.Profile.WaiGongZiZhi.ToString();
        txtNGZZ.text = player.Profile.NeiGongZiZhi.ToString();

		txtQX.text = hero.HP.ToString();
		txtNeili.text = hero.Neili.ToString();
		txtQuick.text = hero.Quick.ToString();
		txtGJ.text = hero.Attack.ToString();
		txtCritical.text = hero.Critical.ToString();
		txtHit.text = hero.Hit.ToString();
		txtBQ.text = hero.Agi.ToString();
		txtWG.text = hero.Str.ToString();
		txtNG.text = hero.Mag.ToString();
		txtFY.text = hero.Defend.ToString();
		txtDodge.text = hero.Dodge.ToString();
		txtBlock.text = hero.Block.ToString();
		txtCtcp.text = hero.CriticalProtect.ToString();
		txtBQProtect.text = hero.Weapon_resistance.ToString();
		txtWGProtect.text = hero.Surgery_resistance.ToString();
		txtNGProtect.text = hero.Magic_resistance.ToString();
    }

    /// <summary>
    /// 显示属性提示
    /// </summary>
    private void OnPropClick(PointerEventData data)
    {
        // The pressed object is matched against the row keys. A missing press, an object that is
        // not a row, or a row whose id has no config entry all end the method without showing a
        // tip.
        GameObject pressGo = data.pointerPress;
        if (pressGo == null)
            return;
        if (!dic.ContainsKey(pressGo))
            return;
        int id = dic[pressGo];
        LootTypeInfo info = ConfigMgr.Instance.GetLootTypeInfo(id);
        if (info == null)
            return;

        GameObject dlg = DlgMgr.Instance.ShowDlg("TipDlg", DlgGroup.Middle);
        TipDlg tip = dlg.GetComponent<TipDlg>();
        // The clicked row's transform is handed to the tip along with the config name and
        // description.
        tip.SetData(info.name, info.desc, pressGo.transform);
    }
}
