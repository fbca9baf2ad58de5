/*
 * Builds one floor of the skill tree. SetData collects the configured skill tree entries for a
 * floor, orders them by id and creates one item per skill group under the container. It then
 * checks the player's floor states to decide whether to offer an activate button or a lock icon.
 * Both controls open the unlock dialog for this floor, and only the activate button allows
 * unlocking from it. The unlock dialogs reuse this component, and when there is no activate
 * control the items switch to their plain display.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Game.Config;

/// <summary>
/// 技能层级
/// </summary>
public class SkillTreeFloor : MonoBehaviour {
    GameObject goItem;
    Transform tfContainer;
    Button btnActivate;
    GameObject goLockIcon;
    GameObject goDownIcon;

    /// <summary>
    /// Floor index from the last SetData call; both click handlers read it to tell the unlock
    /// dialog which floor to show.
    /// </summary>
    int floor;

    // Use this for initialization
    void Awake () {
        UICtrlPair ctrlPair = this.GetComponent<UICtrlPair>();
        goItem = ctrlPair.GetCtrl("item");
        tfContainer = ctrlPair.GetCtrlComponent<Transform>("container");
        btnActivate = ctrlPair.GetCtrlComponent<Button>("btnactivate");
        goLockIcon = ctrlPair.GetCtrl("lockicon");
        goDownIcon = ctrlPair.GetCtrl("downicon");
    }
    void Start()
    {
    }
    // Update is called once per frame
    void Update () {
	
	}



    public void SetData(int floorindex)
    {
        this.floor = floorindex;
        List<SkillTreeInfo> lst = new List<SkillTreeInfo>();
        Dictionary<int, SkillTreeInfo> info_dict = ConfigMgr.Instance.GetSkillTreeInfos();
        foreach (var info in info_dict.Values)
        {
            if(info.floor == this.floor)
            {
                lst.Add(info);
            }
        }
        // Sorting by id fixes the item order no matter how the config dictionary enumerates, e.g.
        // ids 7, 3, 5 become 3, 5, 7.
        lst.Sort((SkillTreeInfo a, SkillTreeInfo b) => { return a.id.CompareTo(b.id); });

        // Old items are removed first, so calling SetData again does not stack items from earlier
        // calls.
        GameObjectUtil.ClearChildren(tfContainer);
        for (int i = 0; i < lst.Count; i++)
        {
            AddItem(lst[i].skill_group);
        }

        // The activate path needs this floor at 0 and the floor below at 1. A floor at 0 whose
        // lower floor is not 1 gets the lock icon instead, and any other value leaves both
        // controls untouched.
        if (PlayerMgr.Instance.Player.GrowProfile.GetSkillFloor(floor) == 0 && PlayerMgr.Instance.Player.GrowProfile.GetSkillFloor(floor - 1) == 1)
        {
            if(btnActivate != null)
            {
                btnActivate.gameObject.SetActive(true);
                btnActivate.onClick.AddListener(this.OnBtnActivateClick);

                SkillTreeFloorInfo info = ConfigMgr.Instance.GetSkillTreeFloorInfo(floor);
                // The red point only signals that the floor's condition group is already met; the
                // button is shown either way.
                if(DraroTia.Business.bnCommonHelper.IsCondGpActive(PlayerMgr.Instance.Player, info.condition))
                {
                    RedPointHelper.Instance.ShowRedPoint(btnActivate.transform);
                }
                goDownIcon.SetActive(false);
            }
        }
        else if (PlayerMgr.Instance.Player.GrowProfile.GetSkillFloor(floor) == 0)
        {
            if (goLockIcon != null)
            {
                goLockIcon.SetActive(true);
                goLockIcon.GetComponent<Button>().onClick.AddListener(this.OnBtnLockClick);
            }
        }
    }

    void AddItem(int skgid)
    {
        GameObject go = GameObjectUtil.CreateItem(goItem, tfContainer);
        if(go != null)
        {
            SkillTreeItem ctrl = go.GetComponent<SkillTreeItem>();
            if (btnActivate != null)
            {
                ctrl.SetData(skgid);
            }
            else
            {
                ctrl.SetDataDlg(skgid);
            }
        }
    }

    void OnBtnActivateClick()
    {
        GameObject go = DlgMgr.Instance.ShowDlg("SkillUnlockDlg", DlgGroup.Middle);
        if (go != null)
        {
            go.GetComponent<SkillUnlockDlg>().SetData(this.floor);
        }
    }
    void OnBtnLockClick()
    {
        GameObject go = DlgMgr.Instance.ShowDlg("SkillUnlockDlg", DlgGroup.Middle);
        if (go != null)
        {
            go.GetComponent<SkillUnlockDlg>().SetData(this.floor, false);
        }
    }
}
