/*
 * Lets the player fill three ordered skill slots and shows the combo probability between
 * neighbouring slots. The skills array holds one skill gid per slot, with 0 meaning empty.
 * OnEnable resets all three to 0, and ShowInfo redraws the slots and both probabilities from that
 * array. Clicking a slot opens DlgSelectSkill, and dragging one slot onto another swaps their
 * gids; both paths redraw and raise onSkillChanged. The slot objects never move for good, because
 * SetPos snaps them back to the positions recorded in InitDrag after every drag.
 */
using Game.Config;
using DraroTia.Battle;
using DraroTia;
using DraroTia.Business;
using Swift;
using Swift.Lib;
using Swift.Server;
using System;
using System.Collections.Generic;
using UnityEngine;

public class TrialSkillPanel : MonoBehaviour
{
    Transform tss1;
    Transform tss2;
    Transform tss3;
    SkillItemCtrl s1;
    SkillItemCtrl s2;
    SkillItemCtrl s3;

    UnityEngine.UI.Image imgCombo12;
    UnityEngine.UI.Image imgCombo23;

    UnityEngine.UI.Text txtCombo12;
    UnityEngine.UI.Text txtCombo23;

    Transform tsRedpoint2;
    Transform tsRedpoint3;

    bool canExchaged;

    /// <summary>
    /// Slot gids by 0-based position; the slot numbers used in SelectSkill and GetIndex are
    /// 1-based.
    /// </summary>
    int[] skills = new int[3];

    /// <summary>
    /// Returns the live array, so callers see later changes and can also modify it.
    /// </summary>
    public int[] Skills
    {
        get { return skills; }
    }

    /// <summary>
    /// Raised after a selection or a swap has changed the slots.
    /// </summary>
    public Action onSkillChanged;

    void Awake()
    {
        var ccp = this.GetComponent<UICtrlPair>();

        tss1 = ccp.GetCtrlComponent<Transform>("s1");
        tss2 = ccp.GetCtrlComponent<Transform>("s2");
        tss3 = ccp.GetCtrlComponent<Transform>("s3");

        s1 = tss1.Find("s").GetComponent<SkillItemCtrl>();
        s2 = tss2.Find("s").GetComponent<SkillItemCtrl>();
        s3 = tss3.Find("s").GetComponent<SkillItemCtrl>();

        tsRedpoint2 = tss2.Find("btn/redpoint");
        tsRedpoint3 = tss3.Find("btn/redpoint");

        tss1.Find("btn").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(
            () =>
            {
                this.SelectSkill(this.skills[0], 1);
            });

        tss2.Find("btn").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(
            () =>
            {
                this.SelectSkill(this.skills[1], 2);
            });

        tss3.Find("btn").GetComponent<UnityEngine.UI.Button>().onClick.AddListener(
            () =>
            {
                this.SelectSkill(this.skills[2], 3);
            });

        this.imgCombo12 = ccp.GetCtrlComponent<UnityEngine.UI.Image>("imgcombo12");
        this.imgCombo23 = ccp.GetCtrlComponent<UnityEngine.UI.Image>("imgcombo23");
        this.txtCombo12 = ccp.GetCtrlComponent<UnityEngine.UI.Text>("txtcombo12");
        this.txtCombo23 = ccp.GetCtrlComponent<UnityEngine.UI.Text>("txtcombo23");

        // Must run after tss1 to tss3 are assigned, since it records their positions.
        this.InitDrag();

    }

    void OnEnable()
    {
        this.SetData();
    }

    public void SetData()
    {
        for (int i=0; i<this.skills.Length; i++)
        {
            // Every slot is cleared each time the panel is enabled.
            this.skills[i] = 0;
        }

        this.ShowInfo();
    }
    void ShowInfo()
    {
        this.SetSkillData(s1, this.skills[0], 0);
        this.SetSkillData(s2, this.skills[1], 0);
        this.SetSkillData(s3, this.skills[2], 0);

        // The pair of slots 1 and 2 is evaluated with 1 as the third argument, and the pair of
        // slots 2 and 3 with 0.8.
        var p12 = BattleCalc.CalcSkillProb_Gid(this.skills[0], this.skills[1], 1);
        this.imgCombo12.sprite = IconMgr.GetProbability(p12);
        // The value is divided by 100 for display; for example, 2550 shows as "25.50%".
        this.txtCombo12.text = string.Format("{0:F2}%", p12/100.0f);

        var p23 = BattleCalc.CalcSkillProb_Gid(this.skills[1], this.skills[2], 0.8f);
        this.imgCombo23.sprite = IconMgr.GetProbability(p23);
        this.txtCombo23.text = string.Format("{0:F2}%", p23 / 100.0f);
    }
    public void SetSkillData(SkillItemCtrl sc, int gid,int level)
    {
        // A gid of 0 or below hides the slot's skill item.
        sc.gameObject.SetActive(gid > 0);
        if (gid > 0)
        {
            sc.SetData_Tmp(gid, level);
            sc.SetRaycastTarget(false);
        }
    }

    Vector3[] slotPos;
    void InitDrag()
    {
        this.slotPos = new Vector3[3];
        slotPos[0] = tss1.localPosition;
        slotPos[1] = tss2.localPosition;
        slotPos[2] = tss3.localPosition;

        // Each slot gets both a drag and a drop handler, so any slot can be dropped onto any
        // other.
        tss1.gameObject.AddComponent<DragCtrl>();
        tss1.gameObject.AddComponent<DropCtrl>();

        var drag = tss1.GetComponent<DragCtrl>();
        // When a drag ends, all three slots return to their recorded places; the swap itself
        // happens only in the data array.
        drag.onEndDrag = SetPos;
        var drop = tss1.GetComponent<DropCtrl>();
        drop.onBatHeroDrop = (target) =>
            {
                // Ignores drops onto the slot itself and onto objects not tagged "SkillSlot".
                if (target != tss1 && target.tag == "SkillSlot")
                {
                    this.Swap(target, tss1.gameObject);
                }
            };

        tss2.gameObject.AddComponent<DragCtrl>();
        tss2.gameObject.AddComponent<DropCtrl>();

        drag = tss2.GetComponent<DragCtrl>();
        drag.onEndDrag = SetPos;
        drop = tss2.GetComponent<DropCtrl>();
        drop.onBatHeroDrop = (target) =>
        {
            if (target != tss2 && target.tag == "SkillSlot")
            {
                this.Swap(target, tss2.gameObject);
            }
        };

        tss3.gameObject.AddComponent<DragCtrl>();
        tss3.gameObject.AddComponent<DropCtrl>();

        drag = tss3.GetComponent<DragCtrl>();
        drag.onEndDrag = SetPos;
        drop = tss3.GetComponent<DropCtrl>();
        drop.onBatHeroDrop = (target) =>
        {
            if (target != tss3 && target.tag == "SkillSlot")
            {
                this.Swap(target, tss3.gameObject);
            }
        };
    }
    void SetPos()
    {
        this.tss1.localPosition = this.slotPos[0];
        this.tss2.localPosition = this.slotPos[1];
        this.tss3.localPosition = this.slotPos[2];

        
    }
    void SelectSkill(int gid, int index)
    {
        var go = DlgMgr.Instance.ShowDlg("Hero/DlgSelectSkill", DlgGroup.Middle);
        DlgSelectSkill d = go.GetComponent<DlgSelectSkill>();
        if (d != null)
        {
            // gid2 is the skill in the slot before the chosen one: 0 for slot 1, slot 1's gid for
            // slot 2, and slot 2's gid for slot 3.
            int gid2 = 0;
            switch (index)
            {
                case 1:
                    break;
                case 2:
                    gid2 = this.Skills[0];
                    break;
                case 3:
                    gid2 = this.Skills[1];
                    break;
            }
            // Passes a copy of the slots, so the dialog cannot change skills directly; in the
            // callback, i is the 1-based slot index and t is looked up in the player's SkillMgr.
            d.SetData_Normal(index, gid2, gid, new List<int>(this.Skills), (i, t) =>
            {
                
                var skill = (Skill)(PlayerMgr.Instance.Player.SkillMgr.Query(t));
                // A lookup that yields null leaves the slots and the event untouched.
                if (skill != null)
                {
                    this.skills[i - 1] = skill.gid;
                    this.ShowInfo();
                    
                    if(this.onSkillChanged != null)
                    {
                        this.onSkillChanged();
                    }
                }
            });
            
        }
    }
    void Swap(GameObject go1, GameObject go2)
    {
        int index1 = GetIndex(go1);
        int index2 = GetIndex(go2);
        // Swaps only when both objects are known slots; otherwise the array stays as it is, but
        // the redraw and the event still run.
        if (index1 > 0 && index2 > 0)
        {
            int temp = this.skills[index1 - 1];
            this.skills[index1 - 1] = this.skills[index2 - 1];
            this.skills[index2 - 1] = temp;
        }

        this.ShowInfo();

        if (this.onSkillChanged != null)
        {
            this.onSkillChanged();
        }
    }

    /// <summary>
    /// Maps a slot object to its 1-based number, or 0 for anything else.
    /// </summary>
    int GetIndex(GameObject go)
    {
        if(go == this.tss1.gameObject)
        {
            return 1;
        }
        else if(go == this.tss2.gameObject)
        {
            return 2;
        }
        else if(go == this.tss3.gameObject)
        {
            return 3;
        }
        else
        {
            return 0;
        }
    }
}
