/*
 * Fills the end-of-battle summary. It shows either the win panel or the lose panel and forwards
 * the matching record to it. It also places a progress bar for the stage's cell. On a win it adds
 * a line naming the idle-income increases that the stage's rewards grant.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Swift.Lib;
using DraroTia.Business;

public class SummaryDlg : MonoBehaviour
{
    WinPanel winPanel;
    LosePanel losePanel;
    Text txtAfkTip;

    ProgressItemCtrl goProgress;

    void Awake()
    {
        UICtrlPair uic = GetComponent<UICtrlPair>();
        winPanel = uic.GetCtrlComponent<WinPanel>("Win");
        losePanel = uic.GetCtrlComponent<LosePanel>("Lose");
        txtAfkTip = uic.GetCtrlComponent<Text>("txtAfkTip");
    }

    /// <summary>
    /// Only the record for the shown outcome is read. wpDb is used on a win and lpDb on a loss, so
    /// the other may be null. Both must carry type, stage and cid.
    /// </summary>
    public void SetData(bool isWin, Dbase wpDb, List<Dbase> bonusLst, Dbase lpDb)
    {
        winPanel.gameObject.SetActive(isWin);
        losePanel.gameObject.SetActive(!isWin);

        int stageType;
        int stageid;
        int cid;
        if (isWin)
        {
            stageType = wpDb.QueryInt("type");
            stageid = wpDb.QueryInt("stage");
            cid = wpDb.QueryInt("cid");
            winPanel.SetData(wpDb, bonusLst);
            ShowAFKAddition(stageid, stageType);
        }
        else
        {
            stageType = lpDb.QueryInt("type");
            stageid = lpDb.QueryInt("stage");
            cid = lpDb.QueryInt("cid");
            losePanel.SetData(lpDb);
        }

        if (goProgress == null)
        {
            goProgress = DlgMgr.Instance.LoadDlg("Ctrl/ProgressItem", transform).GetComponent<ProgressItemCtrl>();
        }
        List<int> infos = Game.Config.ConfigHelper.GetCellLevels(cid);
        int curindex = infos.IndexOf(stageid);
        // A win counts the stage as cleared, so the bar moves one step past it. For example, index
        // 2 of 5 levels shows 3 on a win and 2 on a loss.
        curindex = isWin ? (curindex + 1) : curindex;
        goProgress.SetData(infos.Count, curindex);
    }

    /// <summary>
    /// Stage type 1 lists silver and gold idle gains, with silver always placed first and gold
    /// after it. Type 2 lists only the first reputation reward. Reward amounts are divided by
    /// 10000, so a num of 25000 reads 2.5 per minute. Any other type, or a stage with no such
    /// rewards, clears the tip.
    /// </summary>
    void ShowAFKAddition(int stageid, int stageType)
    {
        string s = string.Empty;
        Game.Config.StageInfo stageInfo = Game.Config.ConfigMgr.Instance.GetStageInfo(stageid);
        List<Dbase> rewards;
        int bonusType = 0;
        if (stageType == 1)
        {
            rewards = DraroTia.Business.bnRewardHelper.GetRewards(stageInfo.reward_id);
            for (int i = 0; i < rewards.Count; i++)
            {
                bonusType = rewards[i].QueryInt("type");
                if (bonusType == BonusType.AFK_Money)
                {
                    // Prepending keeps the silver line above the gold line whatever order the
                    // rewards come in.
                    s = string.Format("银币收益提升 <color=#43965e>{0}/分</color>\n", rewards[i].QueryInt("num") / 10000.0f) + s;
                }
                else if (bonusType == BonusType.AFK_Gem)
                {
                    s += string.Format("金币收益提升 <color=#43965e>{0}/分</color>", rewards[i].QueryInt("num") / 10000.0f);
                }
            }
        }
        else if (stageType == 2)
        {
            rewards = DraroTia.Business.bnRewardHelper.GetRewards(stageInfo.reward_id);
            for (int i = 0; i < rewards.Count; i++)
            {
                bonusType = rewards[i].QueryInt("type");
                if (bonusType == BonusType.AFK_DisbandCoin)
                {
                    s = string.Format("声望收益提升 <color=#43965e>{0}/分</color>", rewards[i].QueryInt("num") / 10000.0f);
                    break;
                }
            }
        }

        if (!string.IsNullOrEmpty(s))
        {
            this.txtAfkTip.text = s;
        }
        else
        {
            this.txtAfkTip.text = string.Empty;
        }
    }
}
