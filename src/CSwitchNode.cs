/*
 * Shows a round-start banner: it looks up its tweened controls once, registers a single timed act
 * under key 1, then replays all tweens whenever a round starts.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class CSwitchNode : CNode {
    private Text switchTxt;

    private TweenAlpha switchBgTa;
    private TweenAlpha switchTxtTa;
    private TweenPosition switchTxtTp;
    private void Awake() {
        UICtrlPair _ctrlPair = GetComponent<UICtrlPair>();
        // The "SwitchTxt" control supplies three components (text, fade and slide), so it gets
        // three lookups.
        switchTxt = _ctrlPair.GetCtrlComponent<Text>("SwitchTxt");
        switchBgTa = _ctrlPair.GetCtrlComponent<TweenAlpha>("SwitchBG");
        switchTxtTa = _ctrlPair.GetCtrlComponent<TweenAlpha>("SwitchTxt");
        switchTxtTp = _ctrlPair.GetCtrlComponent<TweenPosition>("SwitchTxt");
    }
    protected override void Start() {
        // The act lasts as long as the background fade, delay included; for example, 0.5 + 0.2
        // gives 0.7.
        var _switchAct = new CAct(switchBgTa.duration + switchBgTa.delay);
        actDic.Add(1, _switchAct);
    }
    public override void Init(params object[] args) {
        
    }
    public override void SetData(params object[] args) {

    }

    public void DoSwitch(Action onComplete, params object[] args) {
        DoAct(1, onComplete);
        // args[0] must be a boxed int, or the cast throws; empty args throws too.
        var switchCount = (int)args[0];
        switchTxt.text = String.Format(
            LanguageMgr.Instance.GetText("CSWITCHNODE_48", "第{0}场"), switchCount);
        switchBgTa.RePlay(true);
        switchTxtTa.RePlay(true);
        switchTxtTp.RePlay(true);
    }
}
