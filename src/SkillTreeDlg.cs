/*
 * Builds one SkillTreeFloor item for each configured floor and moves the content to the opened
 * floors. It rebuilds without moving when a synced Skill changes or the "skf" grow profile value
 * changes; both subscriptions are made in Awake and removed in OnDestroy. Its buttons open the
 * rule info, close the dialog, or open PlanDlg and close this one.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Swift;
using Swift.Lib;
using DraroTia;
using Game.Config;


public class SkillTreeDlg : MonoBehaviour
{
    Button btnInfo;
    Button btnBack;
    Button btnPlan;

    Transform tfContainer;
    GameObject floorItem;

    List<GameObject> obFloorItems;

    public void SetData()
    {
        LoadSkillTree();
    }


    void Awake()
    {
        UICtrlPair ctrlPair = GetComponent<UICtrlPair>();
        btnInfo = ctrlPair.GetCtrlComponent<Button>("btnInfo");
        btnBack = ctrlPair.GetCtrlComponent<Button>("btnBack");
        btnPlan = ctrlPair.GetCtrlComponent<Button>("btnPlan");
        tfContainer = ctrlPair.GetCtrlComponent<Transform>("tfContent");
        floorItem = ctrlPair.GetCtrl("floorItem");

        btnInfo.onClick.AddListener(OnBtnInfo);
        btnBack.onClick.AddListener(OnBtnBack);
        btnPlan.onClick.AddListener(OnBtnPlan);

        // The sync routine is keyed by this instance's id, so OnDestroy removes only this
        // instance's routine.
        IDirtyObject.RegisterSyncRoutine(EmDBSyncType.T_PLAYER_DATA, this.GetInstanceID().ToString(), OnSyncPlayerData);
        PlayerMgr.Instance.Player.GrowProfile.AddListener("skf", OnSkillFloorChanged);

    }

    void OnDestroy()
    {
        IDirtyObject.UnregisterSyncRoutine(EmDBSyncType.T_PLAYER_DATA, this.GetInstanceID().ToString());
        PlayerMgr.Instance.Player.GrowProfile.RemoveListener("skf", OnSkillFloorChanged);
    }

    void LoadSkillTree(bool doScroll = true)
    {
        // Floors follow the dictionary's enumeration order; openedCount counts the created floors
        // whose GetSkillFloor value is 1.
        GameObjectUtil.ClearChildren(tfContainer);

        Dictionary<int, SkillTreeFloorInfo> dicFloors =ConfigMgr.Instance.GetSkillTreeFloorInfos();
        GameObject go = null;
        int openedCount = 0;
        foreach (KeyValuePair<int,SkillTreeFloorInfo> kv in dicFloors)
        {
            go = GameObjectUtil.CreateItem(floorItem, tfContainer);

            if (go != null)
            {
                go.GetComponent<SkillTreeFloor>().SetData(kv.Key);
                if (PlayerMgr.Instance.Player.GrowProfile.GetSkillFloor(kv.Key) == 1)
                {
                    openedCount++;
                }
            }
        }

        if (doScroll)
        {
            // Offsets the content by one item height for each opened floor after the first. For
            // example, 3 opened floors of height 200 give y = 400, while 0 opened floors give
            // -200, which is clamped to 0.
            Vector2 pos = tfContainer.localPosition;
            pos.y = (openedCount - 1) * floorItem.GetComponent<RectTransform>().rect.height;
            if (pos.y < 0)
            {
                pos.y = 0;
            }
            tfContainer.localPosition = pos;
        }
    }

    void OnSyncPlayerData(IDirtyObject d, Dbase db, Dbase dirtyFields)
    {
        // Ignored while inactive. Only Skill objects trigger a rebuild, without moving the content
        // so the view stays put, and any exception is logged rather than thrown.
        if (!gameObject.activeSelf)
        {
            return;
        }
        if (d != null)
        {

            try
            {
                if (d is Skill)
                {
                    LoadSkillTree(false);
                }
            }
            catch (System.Exception ex)
            {
                LogHelper.LogError(ex.Message);
            }
        }
    }

    void OnSkillFloorChanged(object oldval, object newval)
    {
        LoadSkillTree(false);
    }

    void OnBtnInfo()
    {
        GameObject go = DlgMgr.Instance.ShowDlg("RuleDlg", DlgGroup.Middle);
        RuleDlg ruleDlg = go.GetComponent<RuleDlg>();
        ruleDlg.SetData(EmRule.T_ADVANCE);
    }

    void OnBtnBack()
    {
        gameObject.SetActive(false);
    }

    void OnBtnPlan()
    {
        GameObject go = DlgMgr.Instance.ShowDlg("PlanDlg", DlgGroup.Middle);
        if (go != null)
        {
            PlanDlg dlg = go.GetComponent<PlanDlg>();
            dlg.SetData(false);
        }
        // Hides this dialog after opening the plan dialog, even when the plan dialog did not load.
        gameObject.SetActive(false);
    }

}
