/// <summary>
/// Rules panel that shows one help section chosen by a rule type; it also offers account reset,
/// game repair and a privacy page. SetData toggles every section, so at most one is visible. Reset
/// and repair each go through an OK/Cancel box. On OK, a request is sent through GameSession, and
/// its callback quits the application on success or shows a failure tip otherwise. The close button
/// and a click on the background both only hide the panel.
/// </summary>
public class RuleDlg : UnityEngine.MonoBehaviour {
    private UnityEngine.GameObject towerOb;
    private UnityEngine.GameObject bonusOb;
    private UnityEngine.GameObject arenaOb;
    private UnityEngine.GameObject resetOb;
    private UnityEngine.GameObject lotteryNormOb;
    private UnityEngine.GameObject lotteryCampOb;
    private UnityEngine.GameObject skillOb;
    private UnityEngine.GameObject RankUpOb;
    private UnityEngine.GameObject TestDescOb;
    private UnityEngine.GameObject CourseOb;
    private UnityEngine.GameObject ChallengeOb;
    private UnityEngine.GameObject TrialOb;
    private UnityEngine.GameObject NeiliOb;
    private UnityEngine.GameObject GongfaOb;
    private UnityEngine.GameObject SkillTreeOb;
    private UnityEngine.GameObject AgeTipOb;
    private UnityEngine.UI.Button ResetBtn;
    private UnityEngine.UI.Button FixBtn;
    private UnityEngine.UI.Button PrivacyBtn;

    private void Awake() {
        UICtrlPair uICtrlPair = base.GetComponent<UICtrlPair>();
        this.towerOb = uICtrlPair.GetCtrl("Tower");
        this.bonusOb = uICtrlPair.GetCtrl("Bonus");
        this.arenaOb = uICtrlPair.GetCtrl("Arena");
        this.resetOb = uICtrlPair.GetCtrl("Reset");
        this.lotteryNormOb = uICtrlPair.GetCtrl("LotteryNorm");
        this.lotteryCampOb = uICtrlPair.GetCtrl("LotteryCamp");
        this.skillOb = uICtrlPair.GetCtrl("Skill");
        this.RankUpOb = uICtrlPair.GetCtrl("RankUp");
        this.TestDescOb = uICtrlPair.GetCtrl("TestDesc");
        this.CourseOb = uICtrlPair.GetCtrl("Course");
        this.ChallengeOb = uICtrlPair.GetCtrl("Challenge");
        this.TrialOb = uICtrlPair.GetCtrl("Trial");
        this.NeiliOb = uICtrlPair.GetCtrl("Neili");
        this.GongfaOb = uICtrlPair.GetCtrl("Gongfa");
        this.SkillTreeOb = uICtrlPair.GetCtrl("SkillTree");
        this.AgeTipOb = uICtrlPair.GetCtrl("AgeTip");
        // The three action buttons get their listeners without null checks, so the prefab must
        // provide them.
        this.ResetBtn = uICtrlPair.GetCtrlComponent<UnityEngine.UI.Button>("ResetBtn");
        this.ResetBtn.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnResetBtn));
        this.FixBtn = uICtrlPair.GetCtrlComponent<UnityEngine.UI.Button>("FixBtn");
        this.FixBtn.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnFixBtn));
        this.PrivacyBtn = uICtrlPair.GetCtrlComponent<UnityEngine.UI.Button>("PrivacyBtn");
        this.PrivacyBtn.onClick.AddListener(new UnityEngine.Events.UnityAction(this.OnPrivacyBtn));
        uICtrlPair.GetCtrlComponent<UnityEngine.UI.Button>("CloseBtn").onClick.AddListener(delegate {
            base.gameObject.SetActive(false);
        });
        EventTriggerListener.Get(uICtrlPair.GetCtrl("BG")).onPointerClick.AddListener(delegate (UnityEngine.EventSystems.PointerEventData d) {
            base.gameObject.SetActive(false);
        });
    }

    public void SetData(int ruleType, params int[] args) {
        // Each section is compared with ruleType on its own, so a value that matches none of the
        // RuleType constants hides every section.
        this.towerOb.SetActive(ruleType == RuleType.Tower);
        this.bonusOb.SetActive(ruleType == RuleType.Bonus);
        this.arenaOb.SetActive(ruleType == RuleType.Arena);
        this.resetOb.SetActive(ruleType == RuleType.Reset);
        this.lotteryNormOb.SetActive(ruleType == RuleType.LotteryNorm);
        this.lotteryCampOb.SetActive(ruleType == RuleType.LotteryCamp);
        this.skillOb.SetActive(ruleType == RuleType.Skill);
        this.RankUpOb.SetActive(ruleType == RuleType.RankUp);
        this.TestDescOb.SetActive(ruleType == RuleType.TestDesc);
        this.CourseOb.SetActive(ruleType == RuleType.Course);
        this.ChallengeOb.SetActive(ruleType == RuleType.Challenge);
        this.TrialOb.SetActive(ruleType == RuleType.Trial);
        this.NeiliOb.SetActive(ruleType == RuleType.Neili);
        this.GongfaOb.SetActive(ruleType == RuleType.Gongfa);
        this.SkillTreeOb.SetActive(ruleType == RuleType.Skilltree);
        this.AgeTipOb.SetActive(ruleType == RuleType.AgeTip);
    }

    private void OnResetBtn() {
        // AccountReset runs only on OK; Cancel is given no handler.
        Swift.SingleInstance<MsgBoxMgr>.Instance.ShowOKCancelMessage(LanguageMgr.Instance.GetText("RULEDLG_86", "游戏重开"), LanguageMgr.Instance.GetText("RULEDLG_86_1", "确定关闭并开始新的游戏吗？\n<color=red>游戏进度、人物、武功、装备和资源将会清空！</color>"), new System.Action(this.AccountReset), null);
    }

    private void AccountReset() {
        Swift.Lib.Dbase dbase = new Swift.Lib.Dbase();
        // The request carries the player id and channel, and the reply goes to ResetCallback.
        dbase.Add("account", ProjectS.Game.Player.Instance.PlayerID);
        dbase.Add("channel", Global.Chanel);
        GameSession.Instance.SendAsyn(9000, dbase, new RpcRequestCallback(this.ResetCallback), true, 4000L, false);
    }

    private void ResetCallback(Swift.Lib.Dbase response) {
        if (Swift.Server.RpcResponseUtil.IsSuccess(response)) {
            // On success, all local PlayerPrefs and notices are deleted before quitting, so no
            // local state carries over into the new game.
            UnityEngine.PlayerPrefs.DeleteAll();
            NoticeHelper.DeleteAllNotice();
            UnityEngine.Application.Quit();
        } else {
            Swift.SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("RULEDLG_108", "重置失败！"));
        }
    }

    private void OnFixBtn() {
        Swift.SingleInstance<MsgBoxMgr>.Instance.ShowOKCancelMessage(LanguageMgr.Instance.GetText("RULEDLG_113", "游戏修复"), LanguageMgr.Instance.GetText("RULEDLG_113_1", "当游戏出现异常时，请使用此功能。\n修复后会自动退出。"), new System.Action(this.FixGame), null);
    }

    private void FixGame() {
        Swift.Lib.Dbase dbase = new Swift.Lib.Dbase();
        // Repair identifies the hero by its token instead of by the account.
        dbase.Add("htoken", PlayerMgr.Instance.Player.HeroMgr.GetHero().Token);
        GameSession.Instance.SendAsyn(9002, dbase, new RpcRequestCallback(this.FixCallBack), true, 4000L, false);
    }

    private void FixCallBack(Swift.Lib.Dbase response) {
        if (Swift.Server.RpcResponseUtil.IsSuccess(response)) {
            // Unlike the reset path, a successful repair quits without deleting PlayerPrefs or
            // notices.
            UnityEngine.Application.Quit();
        } else {
            Swift.SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("RULEDLG_130", "修复失败！"));
        }
    }

    private void OnPrivacyBtn() {
        // Hands the request to the SDK helper, with nothing else done here.
        Game.Statistics.MibelorSDKHelper.Privacy();
    }
}
