/*
 * Exposes the daily (activity_type 1) and weekly (activity_type 2) activity reward tiers from the
 * task_activity config. Each property read filters every config row by type, sorts the rows by id,
 * and returns either the required activity points in that order or a map from required points to
 * loot id. Nothing is cached, so every read rebuilds the result from ConfigMgr.
 */
using System.Collections.Generic;
using Game.Config;

/// <summary>
/// 日常活跃度奖励档位（task_activity 表 activity_type 1）：lst 所需活跃度（按表顺序，领取位序同此），dic 所需活跃度->奖励 id
/// </summary>
public static class ActivityReward
{
    public static List<int> lst { get { return ActivityRewardTable.Needs(1); } }
    public static Dictionary<int, int> dic { get { return ActivityRewardTable.Loots(1); } }
}

/// <summary>
/// 周活跃度奖励档位（task_activity 表 activity_type 2）
/// </summary>
public static class ActivityReward_Weekly
{
    public static List<int> lst { get { return ActivityRewardTable.Needs(2); } }
    public static Dictionary<int, int> dic { get { return ActivityRewardTable.Loots(2); } }
}

static class ActivityRewardTable
{
    static List<TaskActivityInfo> Rows(int type)
    {
        List<TaskActivityInfo> rows = new List<TaskActivityInfo>();
        foreach (TaskActivityInfo info in ConfigMgr.Instance.GetTaskActivityInfos().Values)
        {
            if (info.activity_type == type)
            {
                rows.Add(info);
            }
        }
        // Sorting by id gives lst a fixed order that does not depend on how the config dictionary
        // enumerates.
        rows.Sort((a, b) => a.id.CompareTo(b.id));
        return rows;
    }

    public static List<int> Needs(int type)
    {
        return Rows(type).ConvertAll(info => info.activity_need);
    }

    public static Dictionary<int, int> Loots(int type)
    {
        Dictionary<int, int> dic = new Dictionary<int, int>();
        foreach (TaskActivityInfo info in Rows(type))
        {
            // If two rows share an activity_need, the later row by id overwrites the earlier
            // loot_id, so dic can hold fewer entries than lst has.
            dic[info.activity_need] = info.loot_id;
        }
        return dic;
    }
}
