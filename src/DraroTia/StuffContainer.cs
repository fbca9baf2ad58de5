/*
 * Holds the player's inventory items, built through Stuff.CreateEntity. Each query scans Values to
 * filter by config id or type, total counts, find a stack target, measure bag use against a
 * 300-entry threshold, or look up by token. None of these queries change the container.
 */
using Game.Config;
using Swift.Lib;
using System.Collections.Generic;
using Swift;

namespace DraroTia
{
    public class StuffContainer : Container
    {
        public StuffContainer(IDataDomain domain, Dbase db = null): base(domain, Stuff.CreateEntity, db)
        {
            if (db == null)
            {
                db = new Dbase()
                {

                };
            }
        }

        /// <summary>
        /// Matches the stuffP case in PlayerData.Refresh.
        /// </summary>
        public override string RefreshKey => "stuffP";

        public override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// 获取物品列表
        /// </summary>
        public List<Stuff> GetStuffs(int[] idlist, bool IncludeUsed = true)
        {
            List<Stuff> ret = new List<Stuff>();
            foreach (Stuff item in Values)
            {
                // Items passing the FC.Contains check against idlist are kept. With IncludeUsed
                // false, items that have a holder are dropped.
                if(FC.Contains(idlist, item.id))
                {
                    if (IncludeUsed)
                    {
                        ret.Add(item);
                    }
                    else if (!item.Used)
                    {
                        ret.Add(item);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        ///  获取兵器列表
        /// </summary>
        public List<Stuff> GetEquips(bool FreeOnly = true)
        {
            List<Stuff> ret = new List<Stuff>();
            foreach (Stuff item in Values)
            {
                // With FreeOnly set, items already held are skipped before the type check.
                if(FreeOnly && item.Used)
                {
                    continue;
                }
                if(item.stInfo.type == (int)STUFF_TYPE.ST_EQUIP)
                {
                    ret.Add(item);
                }
            }
            return ret;
        }

        /// <summary>
        /// 查找可以添加到的物品列表
        /// </summary>
        public Stuff GetNotFullStuff(int id, int add)
        {
            // Items with stacked of 1 or less never share a stack, so null tells the caller to
            // create a new item. Otherwise the first stack of the same id that can take add more
            // without passing stacked is returned, or null if none can.
            ItemInfo ItemInfo = ConfigMgr.Instance.GetItemInfo(id);
            if(ItemInfo.stacked <= 1)
            {
                return null;
            }
            foreach (Stuff item in Values)
            {
                if(item.id == id && (item.Count + add) <= item.stInfo.stacked)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// 查找某个物品的数量
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public int GetStuffTotalCount(int id)
        {
            // Sums Count over every stack of the id, used ones included.
            int ret = 0;
            foreach (Stuff item in Values)
            {
                if(item.id == id)
                {
                    ret += item.Count;
                }
            }
            return ret;
        }

        /// <summary>
        /// 检测背包物品是否已满
        /// </summary>
        public bool IsFull()
        {
            // With fewer than 300 entries the bag is never full, so the scan is skipped. Otherwise
            // used items, empty stacks and trade-locked items don't count. With 310 entries of
            // which 12 are excluded, 298 remain and the bag is not full.
            int count = Values.Count;
            if(count < 300)
            {
                return false;
            }
            //过滤掉特殊ID
            foreach (Stuff item in Values)
            {
                if (item.Used || item.Count == 0 || (item.stInfo.type == (int)STUFF_TYPE.ST_TRADE_LOCK))
                {
                    count--;
                }
            }
            if (count >= 300)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 获取背包的数量
        /// </summary>
        public int BagCount()
        {
            // Applies the same exclusions as IsFull, without the 300 threshold.
            int count = Values.Count;
            //过滤掉特殊ID
            foreach (Stuff item in Values)
            {
                if (item.Used || item.Count == 0 || (item.stInfo.type == (int)STUFF_TYPE.ST_TRADE_LOCK))
                {
                    count--;
                }
            }
            return count;
        }

        /// <summary>
        /// 根据token获取stuff实体
        /// </summary>
        /// <param name="token"></param>
        /// <returns></returns>
        public Stuff GetStuff(string token)
        {
            // Linear scan. Token equals the container index set in the Stuff constructor.
            foreach (Stuff stuff in Values)
            {
                if(stuff.Token == token)
                {
                    return stuff;
                }
            }
            return null;
        }
    }
}
