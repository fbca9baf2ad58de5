/*
 * Runs the idle-reward dialog, which shows per-cycle income rates and the rewards gathered since
 * the last claim. Each time the dialog is shown, it picks the player's stage info and draws the
 * rates and reward list. It also starts a one-minute countdown: each tick updates the elapsed-time
 * text, and when it finishes it rebuilds the list and starts again. The claim button sends request
 * 3500. On success with a non-empty bonus list, it opens BonusDlg and hides this dialog. The close
 * button and a background click also hide it.
 */
using System.Collections.Generic;
using DraroTia;
using DraroTia;
using Swift;
using Swift.Lib;
using UnityEngine;
using UnityEngine.UI;
using Swift.Server;

public class AFKDlg : MonoBehaviour
{
    //Text
    Text timeTxt;
    Text moneyTxt;
    Text heroExpTxt;
    Text sectExpTxt;
    Text goldTxt;
    Text gongfaTxt;
    Text cardTxt;
    Text limitTxt;

    //Prefab
    GameObject bonusPrefab;

    //Container
    Transform bonusContent;

    //Other
    CountDownCtrl cdCtrl;

    //Data
    Game.Config.StageInfo stageInfo;

    /// <summary>
    /// Controls are looked up by child name through UICtrlPair, so renaming a child in the prefab
    /// makes the matching lookup here come back empty. Awake runs once, so the dialog has a single
    /// CountDownCtrl that RefreshProduct reuses on every show.
    /// </summary>
    void Awake()
    {

        //Text
        UICtrlPair uiCtrl = this.GetComponent<UICtrlPair>();
        timeTxt = uiCtrl.GetCtrlComponent<Text>("TimeVal");

        moneyTxt = uiCtrl.GetCtrlComponent<Text>("MoneyVal");
        goldTxt = uiCtrl.GetCtrlComponent<Text>("goldTxt");
        gongfaTxt = uiCtrl.GetCtrlComponent<Text>("gongfaTxt");
        cardTxt = uiCtrl.GetCtrlComponent<Text>("CardVal");
        limitTxt = uiCtrl.GetCtrlComponent<Text>("txtLimit");

        //container
        bonusContent = uiCtrl.GetCtrlComponent<Transform>("Lst");

        //Button
        Button getBtn = uiCtrl.GetCtrlComponent<Button>("GetBtn");
        getBtn.onClick.AddListener(OnGetBtn);

        Button backBtn = uiCtrl.GetCtrlComponent<Button>("CloseBtn");
        backBtn.onClick.AddListener(OnBackBtn);

        var bg = uiCtrl.GetCtrl("BG");
        // A click on the background closes the dialog the same way the close button does.
        EventTriggerListener.Get(bg).onPointerClick.AddListener((d) => { OnBackBtn(); });

        //Other
        cdCtrl = gameObject.AddComponent<CountDownCtrl>();

        //Prefab
        bonusPrefab = Resources.Load<GameObject>("Prefabs/Ctrl/BonusItem");
    }
    /// <summary>
    /// Runs on every activation, so reopening the dialog after OnBackBtn or a claim redraws rates
    /// and rewards from the current player data.
    /// </summary>
    void OnEnable()
    {
        PlayerData data = PlayerMgr.Instance.Player;
        if (data == null)
            return;

		// A main stage of 0 means no stage is recorded yet, so the info for the stage that follows
		// 0 is used instead.
		if (data.Profile.MainStage == 0) {
			stageInfo = Game.Config.ConfigMgr.Instance.GetStageInfo (Game.Config.ConfigMgr.Instance.GetMainNextStage (0));
		} else {
			stageInfo = Game.Config.ConfigMgr.Instance.GetStageInfo (data.Profile.MainStage);
		}
      

        // Without stage info nothing is drawn and no countdown starts, leaving the previous texts
        // on screen.
        if (stageInfo == null)
            return;

        ShowBaseInfo();
        RefreshProduct();
    }
    public void SetData()
    {
        // The cap is in seconds, base plus growth bonus, and dividing by 3600 gives hours for the
        // limit text; for example 28800 + 3600 = 32400 gives 9.
        float maxTimeS = GlobalConst.AfkMaxTime + PlayerMgr.Instance.Player.GrowProfile.AFK_MaxTimeAdd;
        maxTimeS /= 3600;
        limitTxt.text = string.Format(LanguageMgr.Instance.GetText("AFKDlg_1",string.Empty),maxTimeS);

    }

    private void ShowBaseInfo()
    {
        PlayerData player = PlayerMgr.Instance.Player;

        // Growth values are stored scaled by 10000: 12345 becomes 1.2345, shown as "+1" with F0
        // for money and "+1.23" with F2 for the other three.
        float valM = player.GrowProfile.AFK_Money / 10000f;
        moneyTxt.text = string.Format("+{0:F0}/分", valM);

        float valG = player.GrowProfile.AFK_Gem / 10000f;
        goldTxt.text = string.Format("+{0:F2}/分", valG);

        float valS = player.GrowProfile.AFK_GongfaPoint / 10000f;
        gongfaTxt.text = string.Format("+{0:F2}/分", valS);

        float valC = player.GrowProfile.AFK_DisbandCoin / 10000f;
        cardTxt.text = string.Format("+{0:F2}/分", valC);
    }

    private void RefreshProduct()
    {
        ShowProduct();

        var player = PlayerMgr.Instance.Player;

        // TimeUtil.GetTime is in milliseconds here, so the countdown ends 60,000 ms from now.
        cdCtrl.SetData(TimeUtil.GetTime() + (1 * 60 * 1000), (t) =>
        {
            // Elapsed seconds since the last claim are clamped to the range from 0 to the cap, so
            // the time text stops growing once the cap is reached.
            long d = (TimeUtil.GetTime() - player.Profile.AFKLastGetTime) / 1000;

            if (d > GlobalConst.AfkMaxTime + player.GrowProfile.AFK_MaxTimeAdd)
            {
                d = GlobalConst.AfkMaxTime + player.GrowProfile.AFK_MaxTimeAdd;
            }

            if (d < 0)
            {
                d = 0;
            }

            timeTxt.text = DlgHelper.GetTimeDesc(d);
        }, () =>
        {

            // On finish the method calls itself, which rebuilds the reward list and arms a new
            // one-minute countdown, so the list refreshes once a minute while the dialog stays
            // active.
            RefreshProduct();
        });
    }

    private void ShowProduct()
    {
        PlayerData player = PlayerMgr.Instance.Player;

        long curTime = TimeUtil.GetTime();
        long lastGetTime = player.Profile.AFKLastGetTime;
        long time = curTime - lastGetTime;
        // Unlike the countdown tick, this only clamps the upper end; a negative time yields a
        // negative multiplier, and every item is then dropped by the check in AddContentItems.
        time /= 1000;

        if (time > GlobalConst.AfkMaxTime + player.GrowProfile.AFK_MaxTimeAdd)
        {
            time = GlobalConst.AfkMaxTime + player.GrowProfile.AFK_MaxTimeAdd;
        }

        // Old items are removed first, so each minute's rebuild replaces the list instead of
        // appending to it.
        GameObjectUtil.ClearChildren(bonusContent);

        // Counts only whole cycles: with a cycle of 600 s, 3700 s gives 6.
        int amp = (int)(1.0 * time / GlobalConst.AfkCycleTime);

        AddContentItems(DraroTia.Business.bnCommonHelper.GetAFKProduct(player), amp);
    }

    void AddContentItems(System.Collections.Generic.Dictionary<int, float> dic, int amp)
    {
        foreach (var pair in dic)
        {
            int dataID = pair.Key;
            // Each per-cycle amount is multiplied by the cycle count and truncated, so 2.5 × 6
            // gives 15, while 0.3 × 3 = 0.9 gives 0 and the item is not shown.
            int dataVal = (int)(pair.Value * amp);

            if (dataVal > 0)
            {
                GameObject obj = GameObjectUtil.CreateItem(bonusPrefab, bonusContent);

                BonusCtrl bonus = obj.GetComponent<BonusCtrl>();
                bonus.SetData(dataID, dataVal, 0, string.Empty, HeroItemState.Normal);
            }
        }
    }

    //Button
    private void OnGetBtn()
    {
        Dbase args = new Dbase();
        // The request carries no arguments; the server works out the claimable rewards itself.
        GameSession.Instance.SendAsyn(3500, args, (Dbase res) =>
        {
            if (!RpcResponseUtil.IsSuccessAll(res))
            {
                SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(RpcResponseUtil.Desc(res));
                return;
            }

            List<Dbase> bonusLst = res.QueryList<Dbase>("bonusLst");
            // An empty or missing bonus list leaves this dialog open and shows nothing else.
            if (bonusLst != null && bonusLst.Count > 0)
            {
                GameObject dlgObj = DlgMgr.Instance.ShowDlg("BonusDlg", DlgGroup.Middle, null);
                BonusDlg dlg = dlgObj.GetComponent<BonusDlg>();
                dlg.SetData(bonusLst, string.Empty,false);

                // Hidden only after BonusDlg is shown; the next OnEnable redraws from the updated
                // claim time.
                this.gameObject.SetActive(false);
            }
        }, true, 4000,false);
    }

    private void OnBackBtn()
    {
        // Hiding rather than destroying keeps the components and the CountDownCtrl for the next
        // OnEnable.
        this.gameObject.SetActive(false);
    }
}
