/*
 * Builds bonus records as Dbase entries keyed "type", "num" and "para", and reshapes bonus lists.
 * StackBonus passes non-item bonuses through and merges item bonuses by item ID, splitting each
 * total into stacks sized from the item config. CleanBonus keeps one bonus per compose group, the
 * one with the highest "para", looked up from compose config.
 */
using System.Collections.Generic;
using Swift.Lib;

public class BonusUtil
        {
            /// <summary>
            /// Type code that marks a bonus as an item; for these bonuses "para" holds the item ID.
            /// </summary>
            private const int BONUS_TYPE_ITEM = 22;

            public static Dbase BuildBonus(int type, int num, int para = 0)
            {
                Dbase bonus = new Dbase
                {
                    {"type", type},
                    {"num", num},
                    {"para", para},
                };
                return bonus;
            }

            /// <summary>
            /// Returns a new list. Non-item bonuses come first in their original order, then the
            /// merged item stacks. The input list is left unchanged.
            /// </summary>
            public static List<Dbase> StackBonus(List<Dbase> bonusLst)
            {
                Dictionary<int, int> mergeMap = new Dictionary<int, int>();
                List<Dbase> newLst = new List<Dbase>();
                foreach (Dbase bonus in bonusLst)
                {
                    int type = bonus.QueryInt("type");
                    int num = bonus.QueryInt("num");
                    int para = bonus.QueryInt("para");
                    // Only item bonuses are merged; every other type is copied as is.
                    if (type != BONUS_TYPE_ITEM)
                    {
                        newLst.Add(bonus);
                        continue;
                    }
                    // Sums counts per item ID, so two entries of the same item collapse into one
                    // total.
                    if (mergeMap.ContainsKey(para))
                    {
                        mergeMap[para] += num;
                    }
                    else
                    {
                        mergeMap.Add(para, num);
                    }
                }
                foreach (var kvpair in mergeMap)
                {
                    int itemStacked = Game.Config.ConfigMgr.Instance.GetItemInfo(kvpair.Key).stacked;
                    int num = kvpair.Value;
                    // Splits a total into full stacks plus one remainder. For example, a total of
                    // 25 with a stack size of 10 yields 10, 10 and 5. A total of exactly 10 yields
                    // a single entry of 10.
                    while(num > itemStacked)
                    {
                        newLst.Add(BuildBonus(BONUS_TYPE_ITEM, itemStacked, kvpair.Key));
                        num -= itemStacked;
                    }
                    newLst.Add(BuildBonus(BONUS_TYPE_ITEM, num, kvpair.Key));
                }
                return newLst;
            }
            /// <summary>
            /// 清理奖励：同一组合组内只保留ID最高的奖励
            /// </summary>
            public static List<Dbase> CleanBonus(List<Dbase> bonusLst)
            {
                // Null or empty input yields a fresh empty list rather than null.
                if (bonusLst == null || bonusLst.Count == 0)
                {
                    return new List<Dbase>();
                }

                Dictionary<int, Dbase>  map = new Dictionary<int, Dbase>();
                // Iterates a copy because the loop removes entries from bonusLst, which would
                // break enumeration of that same list.
                List<Dbase> tempLst = new List<Dbase>(bonusLst);
                foreach (var bonus in tempLst)
                {
                    int itemId = bonus.QueryInt("para");
                    var itemComposeInfo = Game.Config.ConfigMgr.Instance.GetItemComposeInfo(itemId);
                    // Bonuses whose item has no compose info are never removed.
                    if (itemComposeInfo == null)
                    {
                        continue;
                    }
                    int group = itemComposeInfo.group;
                    if (!map.ContainsKey(group))
                    {
                        map.Add(group, bonus);
                        continue;
                    }
                    // A lower ID loses and is dropped. On equal IDs the else branch runs, so the
                    // later entry replaces the earlier one.
                    if (map[group].QueryInt("para") > itemId)
                    {
                        bonusLst.Remove(bonus);
                    }
                    else//替换
                    {
                        bonusLst.Remove(map[group]);
                        map[group] = bonus;
                    }
                }

                // The caller's own list is returned, modified in place.
                return bonusLst;
            }
        }
