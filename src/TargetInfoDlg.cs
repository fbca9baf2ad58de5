/*
 * Shows one goal entry, looked up by epID in config. It displays the goal's description, the
 * player's progress toward its first finish condition, the reward items, and a headline goal
 * chosen by the player's first choice answer. SetData stores the id and a callback, then redraws
 * everything. The go button hides the dialog and hands the id to that callback.
 */
using Game.Config;
using DraroTia;
using Swift.Lib;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TargetInfoDlg : MonoBehaviour {
    private Text txtDesc;
    private Text txtProgress;
    private Text txtFinalExpect;  //最终的目标
    private Slider sldProgress; //进度

    private Button btnGo;
    private Button btnBack;

    private Transform tfBonusLst;//奖励列表
    private GameObject goBonusItem; //奖励的预制件

    private int epID;
    private Action<int> onBtnGo;

    void Awake() {

        UICtrlPair pair = GetComponent<UICtrlPair>();

        txtDesc = pair.GetCtrlComponent<Text>("txtDesc");
        txtProgress = pair.GetCtrlComponent<Text>("txtProgress");
        txtFinalExpect = pair.GetCtrlComponent<Text>("txtFinalExpect");
        sldProgress = pair.GetCtrlComponent<Slider>("sldProgress");
        btnGo = pair.GetCtrlComponent<Button>("btnGo");
        btnBack = pair.GetCtrlComponent<Button>("btnBack");
        tfBonusLst = pair.GetCtrlComponent<Transform>("tfBonusLst");

        // The reward prefab is loaded once here and instantiated for each reward every time
        // ShowInfo runs.
        goBonusItem = Resources.Load<GameObject>("Prefabs/Ctrl/BonusItem");

        btnGo.onClick.AddListener(OnBtnGo);
        btnBack.onClick.AddListener(
            () => {
                this.gameObject.SetActive(false);
            }
        );
    }

    public void SetData(int epID, Action<int> onBtnGo) {
        this.epID = epID;
        this.onBtnGo = onBtnGo;
        ShowInfo();
    }

    void ShowInfo() {
        SetFinalExpect();
        // Old reward rows are removed before the new list is built, so repeated SetData calls
        // don't stack rewards.
        GameObjectUtil.ClearChildren(tfBonusLst);
       
        PlayerData player = PlayerMgr.Instance.Player;
        ExpectInfo ei = ConfigMgr.Instance.GetExpectInfo(epID);
        CondInfo ci = ConfigHelper.GetFirstCondition(ei.conditionfinish);



        sldProgress.gameObject.SetActive(true);

        txtDesc.text = ci.desc;
        int cond_type = ConfigHelper.GetConditionType(ei.conditionfinish);
        int own_value = player.StatisticProfile.GetPropValue(cond_type, ei.conditionfinish);
        // Condition types listed in CondShowDefine.One always show a fixed 0/1. Other types show
        // the player's value over the first '#'-separated number of condition_value, which
        // defaults to 1 when there is no number.
        if (!CondShowDefine.One.Contains(cond_type)) {
            List<int> cond_value = ConfigHelper.SplitToIntList(ci.condition_value, '#');
            int cond_max = 1;
            if (cond_value.Count > 0) {
                cond_max = cond_value[0];
            }

            // The text clamps a negative own value to 0, while the slider gets the raw value and
            // clamps it to its own range. For example, condition_value "5#2" with an own value of
            // 3 shows 3/5 and puts the slider at 3 of 5.
            txtProgress.text = string.Format("{0}/{1}", Math.Max(0, own_value), cond_max);
            sldProgress.maxValue = cond_max;
            sldProgress.value = own_value;
        } else {
            sldProgress.maxValue = 1;
            sldProgress.value = 0;
            txtProgress.text = string.Format("0/1");
        }
        

        // Each config reward becomes a bonus Dbase, and then one BonusItem instance is created for
        // each entry, in config order.
        List<RewardInfo> bonusLst1 = ConfigHelper.GetRewardList(ei.reward);
        List<Dbase> bonusLst = new List<Dbase>();
        for (int i = 0; i < bonusLst1.Count; i++) {
            RewardInfo ri = bonusLst1[i];
            bonusLst.Add(BonusUtil.BuildBonus(ri.reward_type, ri.reward_count, ri.reward_result_id));
        }


        for (int i = 0; i < bonusLst.Count; i++) {
            Dbase op = bonusLst[i];
            GameObject itemGo = GameObjectUtil.CreateItem(goBonusItem, tfBonusLst);
            BonusCtrl c = itemGo.GetComponent<BonusCtrl>();
            c.SetData(op);
        }

    }

    void SetFinalExpect() {
        // Answers 0, 1 and 2 each pick a headline, and any other answer gets a fallback text.
        switch(PlayerMgr.Instance.Player.GrowProfile.GetChoiceAnswer(0)) {
            case 0:
                txtFinalExpect.text = LanguageMgr.Instance.GetText("EXPECTDLG_99", "成为独一无二的首席巫师");
                break;
            case 1:
                txtFinalExpect.text = LanguageMgr.Instance.GetText("EXPECTDLG_102", "成为出类拔萃的白袍巫师");
                break;
            case 2:
                txtFinalExpect.text = LanguageMgr.Instance.GetText("EXPECTDLG_105", "成为无拘无束的自由巫师");
                break;
            default:
                txtFinalExpect.text = LanguageMgr.Instance.GetText("EXPECTDLG_108", "我把你说啥给忘了-_-!");
                break;
        }
    }

    void OnBtnGo() {
        // The dialog is hidden before the callback runs, and a null callback is skipped.
        this.gameObject.SetActive(false);

        if (onBtnGo != null) {
            onBtnGo(epID);
        }
    }
}
