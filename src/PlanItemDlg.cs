/// <summary>
/// Shows one course slot in a plan list. SetData fills the name and subtitle from course config;
/// for category 7 courses it resolves the player's skill to show level, progress and rank color. A
/// Cid of 0 marks the slot as empty. A click on the icon reports the item through OnItemSelected;
/// then, if a red point is showing, it hides the point and flags the skill as checked. SetSelected
/// and SetUsed are called separately to show the selection frame and whether the course's skill is
/// in one of the hero's three skill slots.
/// </summary>
public class PlanItemDlg : UnityEngine.MonoBehaviour {
    public UnityEngine.UI.Image imgItem;
    public UnityEngine.GameObject goSelected;
    public UnityEngine.UI.Text txtName;
    public UnityEngine.UI.Text txtType;
    public UnityEngine.GameObject goEmpty;
    public UnityEngine.GameObject goClose;
    public UnityEngine.GameObject goUsed;
    public System.Action<PlanItemDlg> OnItemSelected;

    private void Awake() {
        this.imgItem.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(new UnityEngine.Events.UnityAction(delegate {
            this.DoSelect(true);
        }));
    }

    public void SetData(int courseId, bool selected = false) {
        this.Cid = courseId;
        // A Cid of 0 shows the empty state, and any other value shows the close object. Only
        // positive ids fill the texts.
        this.SetEmpty(this.Cid == 0);
        if (this.Cid > 0) {
            Game.Config.CourseInfo courseInfo = Game.Config.ConfigMgr.Instance.GetCourseInfo(this.Cid);
            if (courseInfo.category == 7) {
                DraroTia.Skill skill_gid = PlayerMgr.Instance.Player.SkillMgr.GetSkill_gid(courseInfo.para);
                if (skill_gid != null) {
                    // Progress is an integer percent of the exp needed for the level. For example,
                    // Exp 30 of Info.exp 120 gives 30 * 100 / 120 = 25.
                    this.txtType.text = string.Format(LanguageMgr.Instance.GetText("PLANITEMDLG_43", "{0}级（{1}%）"), skill_gid.level, skill_gid.Exp * 100 / skill_gid.Info.exp);
                    Game.Config.RankInfo rankInfo = Game.Config.ConfigMgr.Instance.GetRankInfo(skill_gid.Info.rank);
                    this.txtName.text = string.Format("<color=#{0}>{1}</color>", rankInfo.color, courseInfo.name);
                } else {
                    this.txtName.text = courseInfo.name;
                    this.txtType.text = LanguageMgr.Instance.GetText("PLANITEMDLG_48", "找不到技能信息");
                }
                // The red point state is refreshed only when the item is not set up as selected.
                // It is queried with the skill gid and placed at the offset given by the
                // configured dev_x and dev_y.
                if (!selected) {
                    Swift.Lib.Dbase dbase = new Swift.Lib.Dbase();
                    dbase.Add("gid", courseInfo.para);
                    bool active = RedPointMgr.Instance.Perform(3071, dbase);
                    Game.Config.RedPointInfo redPointInfo = Game.Config.ConfigMgr.Instance.GetRedPointInfo(3071);
                    RedPointHelper.Instance.SetRedPointActive(base.transform, active, new UnityEngine.Vector2((float)redPointInfo.dev_x, (float)redPointInfo.dev_y));
                }
            } else {
                this.txtName.text = courseInfo.name;
                this.txtType.text = string.Format(LanguageMgr.Instance.GetText("PLANITEMDLG_65", "增加{0}"), Game.Config.CourseCataDefine.GetName(courseInfo.category));
            }
            // Every fill clears the highlight, so SetSelected has to be called afterwards to show
            // it.
            this.goSelected.SetActive(false);
        }
    }

    public void SetSelected(int courseId) {
        // Meant to be called on each item with the chosen id, so that only matching items show the
        // frame.
        this.goSelected.SetActive(this.Cid == courseId);
    }

    public void SetEmpty(bool val) {
        if (this.goEmpty != null) {
            this.goEmpty.SetActive(val);
        }
        if (this.goClose != null) {
            this.goClose.SetActive(!val);
        }
    }

    public void SetUsed(int courseId) {
        bool active = false;
        DraroTia.Hero hero = PlayerMgr.Instance.Player.HeroMgr.GetHero();
        Game.Config.CourseInfo courseInfo = Game.Config.ConfigMgr.Instance.GetCourseInfo(this.Cid);
        DraroTia.Skill skill = (DraroTia.Skill)PlayerMgr.Instance.Player.SkillMgr.Query(hero.S1);
        // The used marker is shown when courseInfo.para equals the gid of any skill in the hero's
        // S1, S2 or S3 slot. A slot that resolves to no skill is skipped.
        if (skill != null && courseInfo.para == skill.gid) {
            active = true;
        }
        skill = (DraroTia.Skill)PlayerMgr.Instance.Player.SkillMgr.Query(hero.S2);
        if (skill != null && courseInfo.para == skill.gid) {
            active = true;
        }
        skill = (DraroTia.Skill)PlayerMgr.Instance.Player.SkillMgr.Query(hero.S3);
        if (skill != null && courseInfo.para == skill.gid) {
            active = true;
        }
        this.goUsed.SetActive(active);
    }

    private void DoSelect(bool val) {
        if (val) {
            // The callback runs before any red point handling. It also runs for Cid 1, which
            // returns right after it and never clears a red point.
            if (this.OnItemSelected != null) {
                this.OnItemSelected(this);
            }
            if (this.Cid == 1) {
                return;
            }
            if (RedPointHelper.Instance.HasRedPoint(base.transform)) {
                RedPointHelper.Instance.HideRedPoint(base.transform);
                // Sets IsCheck on the course's skill after hiding the point. Only category 7
                // courses whose skill is found are changed.
                this.SetKnown();
            }
        }
    }

    private void SetKnown() {
        Game.Config.CourseInfo courseInfo = Game.Config.ConfigMgr.Instance.GetCourseInfo(this.Cid);
        if (courseInfo.category == 7) {
            DraroTia.Skill skill_gid = PlayerMgr.Instance.Player.SkillMgr.GetSkill_gid(courseInfo.para);
            if (skill_gid != null) {
                skill_gid.IsCheck = true;
            }
        }
    }

    public int Cid {
        get;
        private set;
    }

    /// <summary>
    /// Both properties read the active flag of their object, so they reflect the last SetEmpty,
    /// SetData or SetSelected call.
    /// </summary>
    public bool IsEmpty {
        get {
            return this.goEmpty.activeSelf;
        }
    }

    public bool IsSelected {
        get {
            return this.goSelected.activeSelf;
        }
    }
}
