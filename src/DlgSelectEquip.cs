/*
 * Shows the equipment currently in one slot and a list of the player's other equipment that fits
 * that slot, and reports the pick through a callback. SetData fills the header from the current
 * token and then calls LoadEquipList. LoadEquipList clones a hidden row template into the
 * container, one row per candidate. Each row is a DlgSelectEquip_Item that calls back into
 * OnSelected, which hides the dialog and passes the stored slot index and the chosen token to the
 * caller's callback.
 */
using Game.Config;
using DraroTia;
using DraroTia.Business;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DlgSelectEquip : MonoBehaviour
{
    private Text txtName;
    private Text txtType;
    private Text txtUnarm;
    private Text txtScore;
    private StuffItemCtrl icon;
    private Button btnClose;
    private GameObject goItem;
    private Transform tfContainer;

    /// <summary>
    /// Slot index from SetData; it is both the sub_type filter for the list and the first argument
    /// handed back to OnSelectEvent.
    /// </summary>
    private int eindex;
    private Action<int, string> OnSelectEvent;

    // Use this for initialization
    void Awake()
    {
        var pair = GetComponent<UICtrlPair>();
        this.txtName = pair.GetCtrlComponent<Text>("name");
        this.txtType = pair.GetCtrlComponent<Text>("type");
        this.txtUnarm = pair.GetCtrlComponent<Text>("unarm");
        this.icon = pair.GetCtrlComponent<StuffItemCtrl>("icon");
        this.btnClose = pair.GetCtrlComponent<Button>("btnclose");
        this.btnClose.onClick.AddListener(this.OnBtnClose);
        this.goItem = pair.GetCtrl("item");
        this.goItem.SetActive(false);
        this.tfContainer = pair.GetCtrlComponent<Transform>("container");
        this.txtScore = pair.GetCtrlComponent<Text>("score");
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetData(string etoken, int equipindex, Action<int, string> selectedEvent)
    {
        this.eindex = equipindex;
        this.OnSelectEvent = selectedEvent;
        // An empty or null token means the slot is empty, so the header shows only the unarmed
        // label.
        if (!string.IsNullOrEmpty(etoken))
        {
            // The token is looked up in the player's item manager and cast to Stuff, so the header
            // reads the same stInfo data as the list rows.
            var equ = PlayerMgr.Instance.Player.StuffMgr.Query(etoken) as Stuff;
            this.txtName.gameObject.SetActive(true);
            this.icon.gameObject.SetActive(true);
            this.txtUnarm.gameObject.SetActive(false);
            this.txtScore.gameObject.SetActive(false);
            var info = equ.stInfo;
            var rankInfo = ConfigMgr.Instance.GetRankInfo(info.rank);
            // The item name is wrapped in a rich-text color tag that uses the rank's color from
            // config.
            this.txtName.text = string.Format("<color=#{0}>{1}</color>", rankInfo.color, info.name);
            this.txtType.text = EquipSubtypeDefine.GetName(info.sub_type);
            this.txtScore.text = string.Format(LanguageMgr.Instance.GetText("DLGSELECTEQUIP_62", "战斗力：{0}"), bnCommonHelper.ForceScoreCalc_Equip(equ.id));
            this.icon.SetData_Ins(etoken, null, false, true);
        }
        else
        {
            this.txtName.gameObject.SetActive(false);
            this.icon.gameObject.SetActive(false);
            this.txtScore.gameObject.SetActive(false);
            this.txtUnarm.gameObject.SetActive(true);
        }

        // The slot index is passed as the sub_type to match, and the current token is passed so
        // that the equipped item is left out of its own replacement list.
        this.LoadEquipList(equipindex, etoken);
    }

    private void LoadEquipList(int subtype, string exceptoken)
    {
        // Existing rows are removed first so repeated SetData calls don't pile up duplicates.
        GameObjectUtil.ClearChildren(this.tfContainer);

        var equipList = PlayerMgr.Instance.Player.StuffMgr;
        var list = new List<Stuff>();
        foreach (Stuff each in equipList.Values)
        {
            if (each.Token.Equals(exceptoken))
                continue;
            // Only items whose stInfo.type is 100 are kept as candidates.
            if (each.stInfo.type != 100)
                continue;
            if (each.stInfo.sub_type == subtype)
                list.Add(each);
        }
        // Sorts by combat score in descending order. For example, scores 120 and 300 compare as
        // 300.CompareTo(120) > 0, so the 300 item comes first. The score is recomputed on every
        // comparison.
        list.Sort((a, b) =>
        {
            return bnCommonHelper.ForceScoreCalc_Equip(b.id)
            .CompareTo(bnCommonHelper.ForceScoreCalc_Equip(a.id));
        });
        for (int i = 0; i < list.Count; i++)
        {
            this.AddListItem(list[i]);
        }
        // Resets the container's local y to 0 so the new list starts at its top and does not keep
        // the previous scroll offset.
        var pos = (Vector2)this.tfContainer.localPosition;
        pos.y = 0;
        this.tfContainer.localPosition = pos;
    }

    private void AddListItem(Stuff equ)
    {
        var go = GameObjectUtil.CreateItem(this.goItem, this.tfContainer);
        var item = go.GetComponent<DlgSelectEquip_Item>();
        if (item != null)
        {
            item.SetData(equ, this.OnSelected);
        }
    }

    private void OnSelected(Stuff equ)
    {
        // The dialog hides itself before the callback runs, even when no callback was set.
        this.gameObject.SetActive(false);

        if (this.OnSelectEvent == null)
            return;
        this.OnSelectEvent(this.eindex, equ.Token);
    }

    private void OnBtnClose()
    {
        this.gameObject.SetActive(false);
    }
}
