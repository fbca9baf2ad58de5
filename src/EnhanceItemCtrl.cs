/*
 * Draws one entry in the enhancement slot list: the item worn in a given slot, plus two markers,
 * chosen and can-upgrade. SetData stores the slot type and click callback, resets both markers and
 * shows the item. Select and UnSelect switch between the chosen marker and the arrow, which
 * UnSelect shows only when CheckCanEnhance passes. Clicking the item hands the slot type to the
 * callback.
 */
using Game.Config;
using DraroTia;
using System;
using UnityEngine;
using UnityEngine.UI;
using DraroTia.Business;

public class EnhanceItemCtrl : MonoBehaviour
{
    GameObject goUpArrow;
    GameObject goChosen;
    StuffItemCtrl stuff;
    int index;
    Action<int> clickEvent;
    void Awake()
    {
        UICtrlPair pair = GetComponent<UICtrlPair>();
        goUpArrow = pair.GetCtrl("goUpArrow");
        goChosen = pair.GetCtrl("goChosen");
        stuff = pair.GetCtrlComponent<StuffItemCtrl>("stuff");
    }

    public void SetData(int index, Action<int> clickEvent)
    {
        this.index = index;
        this.clickEvent = clickEvent;
        goUpArrow.SetActive(false);
        goChosen.SetActive(false);
        ShowInfo();
    }

    public void Select()
    {
        ShowInfo();
        goUpArrow.SetActive(false);
        goChosen.SetActive(true);
    }

    public void UnSelect()
    {
        goUpArrow.SetActive(DraroTia.Business.bnCommonHelper.CheckCanEnhance(PlayerMgr.Instance.Player, index));
        goChosen.SetActive(false);
    }
    private void ShowInfo()
    {
        var player = PlayerMgr.Instance.Player;
        var euuid = player.HeroMgr.GetHero().GetEquip(index);
        // An empty slot leaves the StuffItemCtrl as it was; Select calls ShowInfo again so the
        // item reflects its latest state.
        if (euuid == string.Empty) { return; }
        stuff.SetData_Ins(euuid, OnItemClick);
    }
    private void OnItemClick(StuffItemCtrl ctrl)
    {
        // The callback is optional; without one, clicks are ignored.
        if (clickEvent != null)
        {
            clickEvent(index);
        }
    }
}
