/*
 * Shows one day of the sign-in calendar with its rewards and lets the player claim it. SetData
 * compares the slot's day number with the days since registration to choose locked, claimable or
 * claimed, and reads bit sign of the profile's Sign mask as the claimed flag. A slot one day ahead
 * counts down to the start of tomorrow and fires the refresh events when the countdown ends; slots
 * further ahead show a days-later text. Claiming sends request 3504 and, on success, fires the
 * same events and opens the bonus dialog when rewards come back.
 */
using Game.Config;
using DraroTia;
using Swift;
using Swift.Lib;
using Swift.Server;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SignItemCtrl : MonoBehaviour
{
    private Button lockBtn;
    private Button getBtn;
    private Button hadGetBtn;
    private Transform rewardLst;
    private GameObject bonusPrefab;
    private GameObject maskOb;
    private Text timeTxt;

    private CountDownCtrl cdCtrl;
    private int sign;

    void Awake()
    {
        UICtrlPair uiPair = GetComponent<UICtrlPair>();
        maskOb = uiPair.GetCtrl("Mask");
        timeTxt = uiPair.GetCtrlComponent<Text>("TimeTxt");
        lockBtn = uiPair.GetCtrlComponent<Button>("LockBtn");
        getBtn = uiPair.GetCtrlComponent<Button>("GetBtn");
        hadGetBtn = uiPair.GetCtrlComponent<Button>("HadGetBtn");
        rewardLst = uiPair.GetCtrlComponent<Transform>("RewardList");
        bonusPrefab = Resources.Load<GameObject>("Prefabs/Ctrl/BonusItem");

        // The countdown component is added once per item and restarted by SetData.
        cdCtrl = gameObject.AddComponent<CountDownCtrl>();

        getBtn.onClick.AddListener(delegate ()
        {
            Dbase req_db = new Dbase();
            // The sign value is read when the button is clicked, so it always uses the latest
            // SetData.
            req_db.Add("sign", sign);

            GameSession.Instance.SendAsyn(3504, req_db, delegate (Dbase res_db)
            {
                if (!RpcResponseUtil.IsSuccessAll(res_db))
                {
                    MsgBoxMgr.Instance.ShowTipMessage(RpcResponseUtil.Desc(res_db));
                    return;
                }

                EventSystemManager.Instance.Execute("RefreshSign", null);
                EventSystemManager.Instance.Execute("RefreshSignPoint", null);

                List<Dbase> information = res_db.QueryList<Dbase>("bonusLst");
                if (information.Count > 0)
                {
                    GameObject goDlg = DlgMgr.Instance.ShowDlg("BonusDlg", DlgGroup.Middle);
                    BonusDlg bonusDlg = goDlg.GetComponent<BonusDlg>();
                    bonusDlg.SetData(information, string.Empty);
                }
            });
        });
    }

    public void SetData(int sign)
    {
        this.sign = sign;
        PlayerData playerData = PlayerMgr.Instance.Player;
        DateTime today = TimeUtil.GetTodayDate();
        DateTime registerDate = TimeUtil.GetDateTime(playerData.Profile.RegisterTime);
        // The day count is used to lock slots, e.g. with toNowDay 3, sign 5 gives diffDay 2
        // (locked, days-later text), sign 4 gives 1 (countdown), and sign 3 or lower is open.
        int toNowDay = TimeUtil.DaysBetweenTwoDateTime(registerDate, today, 0) + 1;
        int diffDay = sign - toNowDay;

        // Any running countdown is stopped first, so a reused item never keeps an old timer.
        cdCtrl.Stop();
        // 锁定状态
        lockBtn.gameObject.SetActive(diffDay > 0);
        // 签到状态
        getBtn.gameObject.SetActive(diffDay <= 0 && (playerData.Profile.Sign & (1 << sign)) == 0);
        // Bit sign of the profile mask marks the day as claimed, e.g. sign 3 tests 1 << 3 = 8. A
        // set bit shows the claimed button and the mask.
        hadGetBtn.gameObject.SetActive(diffDay <= 0 && (playerData.Profile.Sign & (1 << sign)) != 0);
        maskOb.SetActive(diffDay <= 0 && ((playerData.Profile.Sign & (1 << sign)) != 0));

        if (diffDay > 0)
        {
            if (diffDay == 1)
            {
                // The countdown ends at the start of tomorrow, when this slot unlocks.
                long endTime = TimeUtil.GetTime(today.Date.AddDays(1));
                cdCtrl.SetData(endTime, delegate (long t)
                {
                    timeTxt.text = DlgHelper.GetTimeDesc(t);
                }, delegate
                {
                    cdCtrl.Stop();
                    EventSystemManager.Instance.Execute("RefreshSign", null);
                    EventSystemManager.Instance.Execute("RefreshSignPoint", null);
                });
            }
            else
            {
                timeTxt.text = string.Format(LanguageMgr.Instance.GetText("SIGNITEMCTRL_94", "{0}天后"), diffDay);
            }
        }

        // Old reward cells are cleared before the day's rewards are rebuilt, so a missing day
        // config leaves the list empty.
        GameObjectUtil.ClearChildren(rewardLst);
        SignInfo dayInfo = ConfigMgr.Instance.GetSignInfo(sign);
        if (dayInfo != null)
        {
            List<RewardInfo> rewardInfos = ConfigHelper.GetRewardList(dayInfo.reward_id);
            for (int j = 0; j < rewardInfos.Count; j++)
            {
                RewardInfo rewardInfo = rewardInfos[j];
                GameObject ret = GameObjectUtil.CreateItem(bonusPrefab, rewardLst);
                if (ret != null)
                {
                    BonusCtrl sc = ret.GetComponent<BonusCtrl>();
                    Dbase bonus = BonusUtil.BuildBonus(rewardInfo.reward_type, rewardInfo.reward_count, rewardInfo.reward_result_id);
                    sc.SetData(bonus);
                }
            }
        }
    }
}
