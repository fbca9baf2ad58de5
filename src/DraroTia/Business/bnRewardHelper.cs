/*
 * Turns a configured reward ID into bonus objects or display text, and renders a list of bonus
 * objects as coloured, line-separated rich text. GetRewards and the list form of GetRewardDesc
 * both read the same rows from ConfigHelper.GetRewardList and emit one entry per row, in row
 * order. The string overload of GetRewardDesc joins that list with a caller-chosen separator.
 * GetRewardStr works the other way round: it reads the "type", "num" and "para" keys back out of
 * each Dbase. For hero and item entries it looks up their rank colour in ConfigMgr.
 */
using Game.Config;
using Swift.Lib;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace DraroTia.Business
{
    /// <summary>
    /// 奖励管理器
    /// </summary>
    public static class bnRewardHelper
    {
        /// <summary>
        /// 获取奖励
        /// </summary>
        /// <param name="rewardID">奖励ID</param>
        /// <returns>奖励列表</returns>
        public static List<Dbase> GetRewards(int rewardID)
        {
            List<Dbase> ret = new List<Dbase>();
            List<RewardInfo> lst = ConfigHelper.GetRewardList(rewardID);
            for (int i = 0; i < lst.Count; i++)
            {
                RewardInfo rif = lst[i];
                // Each row yields exactly one bonus, passed to BuildBonus in the order type,
                // count, result id, so the output list has the same length and order as the config
                // rows.
                ret.Add(BonusUtil.BuildBonus(rif.reward_type, rif.reward_count, rif.reward_result_id));
            }
            return ret;
        }

        /// <summary>
        /// 获取奖励说明
        /// </summary>
        /// <param name="rewardID"></param>
        /// <returns></returns>
        public static List<string> GetRewardDesc(int rewardID)
        {
            List<string> ret = new List<string>();
            List<RewardInfo> lst = ConfigHelper.GetRewardList(rewardID);
            for (int i = 0; i < lst.Count; i++)
            {
                RewardInfo rif = lst[i];
                // Only non-negative counts get an explicit "+", because negatives already print
                // their own minus: a count of 5 gives "Name +5", and -3 gives "Name -3".
                ret.Add(string.Format("{0} {1}{2}",
                    BonusType.GetBonusName(rif.reward_type), rif.reward_count >= 0 ? "+" : "", rif.reward_count));
            }
            return ret;
        }

        public static string GetRewardDesc(int rewardID, string sp)
        {
            List<string> lst = GetRewardDesc(rewardID);
            // With separator ", " and rows counting 5 and -3, the result is "A +5, B -3"; a reward
            // with no rows gives an empty string.
            return string.Join(sp, lst);
        }


        public static string GetRewardStr(List<Dbase> lst)
        {
            StringBuilder sb = new StringBuilder();
            int type, num, para;
            HeroInfo hif = null;
            RankInfo rkif = null;
            ItemInfo item = null;
            for (int i = 0; i < lst.Count; i++)
            {
                type = lst[i].QueryInt("type");
                num = lst[i].QueryInt("num");
                para = lst[i].QueryInt("para");
                switch (type)
                {
                    // Type 21 treats para as a hero id and shows only the hero name in its rank
                    // colour; num is not printed.
                    case 21:
                        hif = ConfigMgr.Instance.GetHeroInfo(para);
                        rkif=ConfigMgr.Instance.GetRankInfo(hif.rank);
                        sb.Append(string.Format("<color=#{0}>{1}</color>", rkif.color, hif.name));
                        break;
                    case 22:
                        // Type 22 treats para as an item id, colours the item name by its rank,
                        // then appends "+" and num.
                        item = ConfigMgr.Instance.GetItemInfo(para);
                        rkif = ConfigMgr.Instance.GetRankInfo(item.rank);
                        sb.Append(string.Format("<color=#{0}>{1}</color>+{2}", rkif.color, item.name, num));
                        break;
                    default:
                        // Other types follow the same sign rule as GetRewardDesc, but with no
                        // space between name and value.
                        if (num < 0)
                        {
                            sb.Append(string.Format("{0}{1}", BonusType.GetBonusName(type), num));
                        }
                        else
                        {
                            sb.Append(string.Format("{0}+{1}", BonusType.GetBonusName(type), num));
                        }
                        break;
                }
                // A line break goes between entries only, so there is no trailing newline and an
                // empty list returns an empty string.
                if (i != lst.Count - 1)
                {
                    sb.AppendLine();
                }
            }
            return sb.ToString();
        }
    }
}
