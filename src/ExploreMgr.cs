/*
 * Opens the screen for a map cell. ExploreCell looks up the cell config and chooses by category:
 * StageViewDlg with the current player's next stage in that cell, TowerDlg, or TrialDlg with the
 * cell's examine id.
 */
using Game.Config;
using DraroTia.Business;
using UnityEngine;

/// <summary>
/// 探索地图格子：按格子类别打开关卡、铜人阵或试炼界面
/// </summary>
public class ExploreMgr
{
    public static ExploreMgr Instance = new ExploreMgr();

    public void ExploreCell(int cid)
    {
        MapGridInfo info = ConfigMgr.Instance.GetMapGridInfo(cid);
        // An unknown cell id returns at once, and a category other than 1, 2 or 3 falls through
        // the switch and opens nothing.
        if (info == null)
        {
            return;
        }

        switch (info.category)
        {
            case 1:     //挑战：格子里的下一关
                {
                    StageInfo stageInfo = bnCommonHelper.GetNextStageInfoInCell(PlayerMgr.Instance.Player, cid);
                    GameObject go = DlgMgr.Instance.ShowDlg("StageViewDlg", DlgGroup.Middle);
                    go.GetComponent<StageViewDlg>().SetData(cid, stageInfo);
                    break;
                }
            case 2:     //铜人阵
                {
                    GameObject go = DlgMgr.Instance.ShowDlg("TowerDlg", DlgGroup.Middle);
                    go.GetComponent<TowerDlg>().SetData(cid);
                    break;
                }
            case 3:     //试炼
                {
                    GameObject go = DlgMgr.Instance.ShowDlg("TrialDlg", DlgGroup.Middle);
                    go.GetComponent<TrialDlg>().SetData(cid, info.examine_id);
                    break;
                }
        }
    }
}
