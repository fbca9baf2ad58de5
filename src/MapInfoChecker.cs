/*
 * Debug checks on map configuration, with results reported through MsgBoxMgr. CheckMapGrid counts
 * the cells reachable from a section's initial cell through unlock links and compares that to the
 * configured count. Pressing OK moves on to the next section id, so one call can walk through
 * consecutive sections. Two other methods look for level ids repeated across a chapter and
 * positions repeated within a section.
 */
using System.Collections.Generic;
using Game.Config;
using DraroTia.Business;
using Swift;
using UnityEngine;

public class MapInfoChecker
{
    public static MapInfoChecker instance = new MapInfoChecker();
    /// <summary>
    /// The section checked last; OnBtnOk increments it to continue the chain.
    /// </summary>
    private int  sid;

    /// <summary>
    /// The chapter must have at least one section, since the first list entry is read directly.
    /// </summary>
    public void CheckMap(int chapterID)
    {
        List<MapSectionInfo> infos = ConfigHelper.GetSectionListByChapter(chapterID);
        CheckMapGrid(infos[0].id);
    }

    public void CheckMapGrid(int sectionID)
	{
        List<MapGridInfo> infos = ConfigHelper.GetCellsListBySectID(sectionID);
        MapSectionInfo mapInfo = ConfigMgr.Instance.GetMapSectionInfo(sectionID);
        sid = sectionID;
        if (infos == null || infos.Count == 0)
		{
			SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage("检查失败!");
			return;
		}

		// If no cell has initial set to 1 the id stays 0, which CollectReachableCells ignores, so
		// the reached count is 0.
		int initialCellId = 0;
		foreach (MapGridInfo item in infos)
		{
			if (item.initial == 1)
			{
				initialCellId = item.id;
				break;
			}
		}
		HashSet<int> set = new HashSet<int>();
		CollectReachableCells(initialCellId, set);

		string t = string.Format(mapInfo.name + " 检查结果");
		string msg = string.Format("本次应到格子{0}个\n本次实到格子{1}个", infos.Count, set.Count);
		SingleInstance<MsgBoxMgr>.Instance.ShowOKMessage(t, msg, OnBtnOk);
	}

	/// <summary>
	/// Stops at the first section id with no configuration, so a gap in the ids ends the chain.
	/// </summary>
	void OnBtnOk()
	{
        sid++;
        if(ConfigMgr.Instance.GetMapSectionInfo(sid)!=null)
        {
            CheckMapGrid(sid);
        }
	}

	/// <summary>
	/// Depth-first traversal. The set stops cycles; for example, 1 unlocking {2,3} and 2 unlocking
	/// {1} gives {1,2,3}.
	/// </summary>
	void CollectReachableCells(int cid, HashSet<int> set)
	{
		if (set.Contains(cid) || cid == 0)
		{
			return;
		}
		set.Add(cid);
		List<int> infos = ConfigHelper.GetUnlockGridCells(cid);
		foreach (int item in infos)
		{
			CollectReachableCells(item, set);
		}
	}

    public void CheckLevelRepeat(int chapterID)
    {
        List<MapSectionInfo> infos1 = ConfigHelper.GetSectionListByChapter(chapterID);
        // One set spans the whole chapter, so a level shared by cells in different sections counts
        // as a repeat. Only the first repeat is reported, naming the cell where it was seen
        // second.
        HashSet<int> lvSet = new HashSet<int>();
        foreach (MapSectionInfo item1 in infos1)
        {
            List<MapGridInfo> infos2 = ConfigHelper.GetCellsListBySectID(item1.id);
            foreach (MapGridInfo item2 in infos2)
            {
                List<int> infos3 = ConfigHelper.GetCellLevels(item2.id);
                foreach (int item3 in infos3)
                {
                    if(lvSet.Contains(item3))
                    {
                        SingleInstance<MsgBoxMgr>.Instance.ShowOKMessage(string.Empty, string.Format("{0}格出现关卡错误！", item2.id));
                        return;
                    }
                    lvSet.Add(item3);
                }
            }
        }
        SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage("wow关卡没有重复！但有没有漏就不知道了~");
    }

    public void CheckPosRepeat(int chapterID)
    {
        List<MapSectionInfo> infos1 = ConfigHelper.GetSectionListByChapter(chapterID);
        foreach (MapSectionInfo item1 in infos1)
        {
            // A new set for each section, so only positions repeated within one section are
            // reported; matching needs exactly equal coordinates.
            HashSet<Vector2> posSet = new HashSet<Vector2>();
            List<MapGridInfo> infos2 = ConfigHelper.GetCellsListBySectID(item1.id);
            foreach (MapGridInfo item2 in infos2)
            {
                Vector2 pos = new Vector2(item2.pos_x, item2.pos_y);
                if (posSet.Contains(pos))
                {
                    SingleInstance<MsgBoxMgr>.Instance.ShowOKMessage(string.Empty, string.Format("{0}格出现坐标错误！", item2.id));
                    return;
                }
                posSet.Add(pos);
            }
        }
        SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage("wow坐标没有重复呢！");
    }

}
