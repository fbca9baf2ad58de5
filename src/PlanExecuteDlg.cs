/// <summary>
/// Plays a fixed six-course plan as a timed sequence: SetData checks the course list, ClearStates
/// resets every progress marker, and RunCourse(0) starts the chain. Each RunCourse call lights the
/// dot and connecting line for its slot and fills the name, history line and reward list through
/// SetCourseRunning and ShowCourseProp. It then starts the Running coroutine, which waits one
/// second and calls RunCourse with the next index. Clicking the background calls the same method
/// early. Once the index passes the last course, the dialog hides itself and hands the same lists
/// and mode to PlanEndTipDlg.
/// </summary>
public class PlanExecuteDlg : UnityEngine.MonoBehaviour {
    private UnityEngine.Transform tfLines;
    private UnityEngine.Transform tfDots;
    private UnityEngine.Transform tfHistory;
    private UnityEngine.UI.Image imgIcon;
    private UnityEngine.UI.Text txtName;
    private UnityEngine.Transform tfPropList;
    private UnityEngine.GameObject goPropItem;
    private UnityEngine.UI.Button btnBg;
    /// <summary>
    /// Children of tfLines, tfDots and tfHistory in hierarchy order. A child's position in its list
    /// is the course slot index used by LineLight, DotLight and SetCourseRunning.
    /// </summary>
    private System.Collections.Generic.List<UnityEngine.Transform> lstLines;
    private System.Collections.Generic.List<UnityEngine.Transform> lstDots;
    private System.Collections.Generic.List<UnityEngine.UI.Text> lstHistory;
    /// <summary>
    /// Course ids of the current plan, set by SetData. RunCourse treats their Count as the end of
    /// the sequence.
    /// </summary>
    private System.Collections.Generic.List<int> lstCid;
    private System.Collections.Generic.Dictionary<int, int> dicPropCalc;
    /// <summary>
    /// Not read here except to pass it, together with ExecuteMode, to PlanEndTipDlg when the plan
    /// ends.
    /// </summary>
    private System.Collections.Generic.List<int> LstUpLevel;
    private int ExecuteMode;
    /// <summary>
    /// Handle of the pending one-second timer. It is kept so that a new step can stop the old
    /// timer, leaving one timer to drive the sequence.
    /// </summary>
    private UnityEngine.Coroutine ct;
    /// <summary>
    /// Slot of the course currently shown. The background click advances from this slot.
    /// </summary>
    private int curIndex;

    private void Awake() {
        this.lstLines = new System.Collections.Generic.List<UnityEngine.Transform>();
        this.lstDots = new System.Collections.Generic.List<UnityEngine.Transform>();
        this.lstHistory = new System.Collections.Generic.List<UnityEngine.UI.Text>();
        this.dicPropCalc = new System.Collections.Generic.Dictionary<int, int>();
        UICtrlPair uICtrlPair = base.GetComponent<UICtrlPair>();
        this.tfLines = uICtrlPair.GetCtrlComponent<UnityEngine.Transform>("tfLines");
        this.tfDots = uICtrlPair.GetCtrlComponent<UnityEngine.Transform>("tfDots");
        this.tfHistory = uICtrlPair.GetCtrlComponent<UnityEngine.Transform>("tfHistory");
        this.imgIcon = uICtrlPair.GetCtrlComponent<UnityEngine.UI.Image>("imgIcon");
        this.txtName = uICtrlPair.GetCtrlComponent<UnityEngine.UI.Text>("txtName");
        this.tfPropList = uICtrlPair.GetCtrlComponent<UnityEngine.Transform>("tfPropList");
        this.goPropItem = uICtrlPair.GetCtrl("goPropItem");
        for (int i = 0; i < this.tfLines.childCount; i++) {
            this.lstLines.Add(this.tfLines.GetChild(i));
        }
        for (int j = 0; j < this.tfDots.childCount; j++) {
            this.lstDots.Add(this.tfDots.GetChild(j));
        }
        for (int k = 0; k < this.tfHistory.childCount; k++) {
            this.lstHistory.Add(this.tfHistory.GetChild(k).GetComponent<UnityEngine.UI.Text>());
        }
        this.btnBg = uICtrlPair.GetCtrlComponent<UnityEngine.UI.Button>("bg");
        // Skips the rest of the wait. RunCourse stops the pending timer before starting the next
        // step, so the click and the timer do not both advance the plan.
        this.btnBg.onClick.AddListener(new UnityEngine.Events.UnityAction(delegate {
            this.RunCourse(this.curIndex + 1);
        }));
    }

    private void Start() {
    }

    private void Update() {
    }

    public void SetData(System.Collections.Generic.List<int> cidList, System.Collections.Generic.List<int> lstSkillUp, int exeMode) {
        this.ExecuteMode = exeMode;
        this.LstUpLevel = lstSkillUp;
        // Exactly six ids are required. A null list or any other count throws before the course
        // list or the display changes.
        if (cidList == null || cidList.Count != 6) {
            throw new System.Exception(LanguageMgr.Instance.GetText("PLANEXECUTEDLG_75", "课程数量错误！"));
        }
        this.lstCid = cidList;
        // Resets first so that markers from a previous run are not left lit when stepping starts
        // again from slot 0.
        this.ClearStates();
        this.RunCourse(0);
    }

    private void RunCourse(int index) {
        // Any index outside the list ends the plan. With six courses, the timer reaches this on
        // index 6, after the sixth course's one-second wait.
        if (index < 0 || index >= this.lstCid.Count) {
            // Stops the pending timer so it cannot call RunCourse again after the dialog is
            // hidden.
            base.StopAllCoroutines();
            base.gameObject.SetActive(false);
            UnityEngine.GameObject gameObject = DlgMgr.Instance.ShowDlg("PlanEndTipDlg", DlgGroup.Middle, null);
            gameObject.GetComponent<PlanEndTipDlg>().SetData(this.lstCid, this.LstUpLevel, this.ExecuteMode);
            return;
        }
        this.curIndex = index;
        this.SetCourseRunning(index);
        if (this.ct != null) {
            base.StopCoroutine(this.ct);
        }
        this.ct = base.StartCoroutine(this.Running(index, new System.Action<int>(this.RunCourse)));
    }

    private System.Collections.IEnumerator Running(int index, System.Action<int> onComplete) {
        // This one-second wait is the whole length of each course step.
        yield return new UnityEngine.WaitForSeconds(1f);
        if (onComplete != null) {
            onComplete(index + 1);
        }
        yield break;
    }

    private void SetCourseRunning(int index) {
        Game.Config.CourseInfo courseInfo = Game.Config.ConfigMgr.Instance.GetCourseInfo(this.lstCid[index]);
        if (index == 0) {
            this.DotLight(0, true);
        } else {
            this.DotLight(index, true);
            this.LineLight(index - 1, true);
        }
        // For category 7 courses, courseInfo.para is looked up as a skill gid, and the name is
        // tinted with that skill's rank color. If the skill is not found, or the course has
        // another category, the plain name is used.
        if (courseInfo.category == 7) {
            DraroTia.Skill skill_gid = PlayerMgr.Instance.Player.SkillMgr.GetSkill_gid(courseInfo.para);
            if (skill_gid != null) {
                Game.Config.RankInfo rankInfo = Game.Config.ConfigMgr.Instance.GetRankInfo(skill_gid.Info.rank);
                this.txtName.text = string.Format("<color=#{0}>{1}</color>", rankInfo.color, courseInfo.name);
            } else {
                this.txtName.text = courseInfo.name;
            }
        } else {
            this.txtName.text = courseInfo.name;
        }
        this.imgIcon.sprite = null;
        // Built from txtName.text, so the history line carries the same color markup. lstHistory
        // needs one entry for every course slot.
        this.lstHistory[index].text = string.Format(LanguageMgr.Instance.GetText("PLANEXECUTEDLG_131", "正在练习{0}"), this.txtName.text);
        this.lstHistory[index].gameObject.SetActive(true);
        this.ShowCourseProp(courseInfo);
    }

    private void ShowCourseProp(Game.Config.CourseInfo cInfo) {
        // Cleared on every step so that only the current course's rewards are listed.
        GameObjectUtil.ClearChildren(this.tfPropList);
        int courseReward = DraroTia.Business.bnCommonHelper.GetCourseReward(PlayerMgr.Instance.Player, cInfo);
        System.Collections.Generic.List<Game.Config.RewardInfo> rewardList = Game.Config.ConfigHelper.GetRewardList(courseReward);
        if (rewardList.Count > 0) {
            Game.Config.RewardInfo rewardInfo = null;
            for (int i = 0; i < rewardList.Count; i++) {
                rewardInfo = rewardList[i];
                // Skill experience rewards add the player's SkillExpAdd bonus. For example,
                // reward_count 10 with SkillExpAdd 5 shows +15. Other reward types show
                // reward_count as it is.
                int num = rewardInfo.reward_count;
                UnityEngine.GameObject gameObject;
                if (rewardInfo.reward_type == BonusType.SkillExp) {
                    num += PlayerMgr.Instance.Player.Profile.SkillExpAdd;
                }
                gameObject = GameObjectUtil.CreateItem(this.goPropItem, this.tfPropList);
                if (gameObject != null) {
                    gameObject.GetComponent<UnityEngine.UI.Text>().text = string.Format("{0} <color=#cefbde>+{1}</color>", BonusType.GetBonusName(rewardInfo.reward_type), num);
                }
            }
        }
        // Fatigue comes from the course itself, not from the reward list. It is appended last, in
        // red, and only when it is positive.
        if (cInfo.add_fatigue > 0) {
            UnityEngine.GameObject gameObject = GameObjectUtil.CreateItem(this.goPropItem, this.tfPropList);
            if (gameObject != null) {
                gameObject.GetComponent<UnityEngine.UI.Text>().text = string.Format("{0} <color=red>+{1}</color>", BonusType.GetBonusName(BonusType.Fatigue), cInfo.add_fatigue);
            }
        }
    }

    private void ClearStates() {
        for (int i = 0; i < this.lstLines.Count; i++) {
            this.LineLight(i, false);
        }
        for (int j = 0; j < this.lstDots.Count; j++) {
            this.DotLight(j, false);
        }
        for (int k = 0; k < this.lstHistory.Count; k++) {
            this.lstHistory[k].gameObject.SetActive(false);
        }
        GameObjectUtil.ClearChildren(this.tfPropList);
        this.txtName.text = string.Empty;
        this.imgIcon.sprite = null;
    }

    private void LineLight(int index, bool val) {
        // Only the upper bound is checked; every caller passes an index of 0 or more. An index
        // past the last child is ignored instead of throwing.
        if (index >= this.lstLines.Count) {
            return;
        }
        UnityEngine.Transform transform = this.lstLines[index];
        // Each marker child holds a Doing object and a NotStarted object, and exactly one of the
        // two is shown.
        transform.Find("Doing").gameObject.SetActive(val);
        transform.Find("NotStarted").gameObject.SetActive(!val);
    }

    /// <summary>
    /// Follows the same rule as LineLight, applied to the dot markers.
    /// </summary>
    private void DotLight(int index, bool val) {
        if (index >= this.lstDots.Count) {
            return;
        }
        UnityEngine.Transform transform = this.lstDots[index];
        transform.Find("Doing").gameObject.SetActive(val);
        transform.Find("NotStarted").gameObject.SetActive(!val);
    }
}
