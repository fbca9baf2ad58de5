/*
 * Routes a currency deduction to the CostFunc registered for its numeric type. The constructor
 * fills a dictionary keyed by each function's FuncType, and Check and Cost look the type up there
 * and forward player and num. The single shared instance is built when the class is first used.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Config;

namespace DraroTia
{
    /// <summary>
    /// 货币扣除功能类 
    /// </summary>
    public class CostMgr
    {
        /// <summary>
        /// 货币类型
        /// </summary>
        public enum Type
        {
            Gem = 1,
            FriendShip = 2,
            Money = 3,
            Prestige = 4,
            SectExp = 5,
            HeroExp = 6,
            Soul = 7,
            DisbandCoin = 8,
            GuildCoin = 9,
            PuzzleCoin = 10,
            PvpCoin = 11,
        }

        /// <summary>
        /// Keyed by CostFunc.FuncType, which equals the int value of a Type member; for example,
        /// key 3 holds the CostMoneyFunc.
        /// </summary>
        Dictionary<int, CostFunc> dic = new Dictionary<int, CostFunc>();
        public static CostMgr Instance = new CostMgr();
        private CostMgr()
        {
            CostFunc func = new CostGemFunc();
            // Dictionary.Add throws on a duplicate key, so two functions reporting the same
            // FuncType would make construction fail.
            dic.Add(func.FuncType, func);

            func = new CostFriendShipFunc();
            dic.Add(func.FuncType, func);

            func = new CostMoneyFunc();
            dic.Add(func.FuncType, func);

            func = new CostPrestigeFunc();
            dic.Add(func.FuncType, func);

            func = new CostSectExpFunc();
            dic.Add(func.FuncType, func);

            func = new CostHeroExpFunc();
            dic.Add(func.FuncType, func);

            func = new CostSoulFunc();
            dic.Add(func.FuncType, func);

            func = new CostDisbandCoinFunc();
            dic.Add(func.FuncType, func);

            func = new CostGuildCoinFunc();
            dic.Add(func.FuncType, func);

            func = new CostPuzzleCoinFunc();
            dic.Add(func.FuncType, func);

            func = new CostPvpCoinFunc();
            dic.Add(func.FuncType, func);
        }


        /// <summary>
        /// 验证扣除的结果
        /// </summary>
        /// <param name="player">玩家对象</param>
        /// <param name="type">类型</param>
        /// <param name="num">数量</param>
        public string Check(PlayerData player, int type, int num)
        {
            CostFunc costFunc;
            if (dic.TryGetValue(type, out costFunc))
            {
                return costFunc.Check(player, num);
            }
            // An empty string means the deduction may go ahead; any other string is the reason it
            // may not, including this text for a type with no registered function.
            return LanguageMgr.Instance.GetText("COSTMGR_60", "没有该类型的货币");
        }
        
        /// <summary>
        /// 拥有的物品数量
        /// </summary>
        public int GetNum(PlayerData player, int id)
        {
            // Reads the item count from the player's StuffMgr; the currency dictionary plays no
            // part here.
            return player.StuffMgr.GetStuffTotalCount(id);
        }

        /// <summary>
        /// 扣除方法
        /// </summary>
        /// <param name="player">玩家对象</param>
        /// <param name="type">类型</param>
        /// <param name="num">数量</param>
        public void Cost(PlayerData player, int type, int num)
        {
            CostFunc costFunc;
            // An unknown type is skipped with no error, and nothing here calls Check, so callers
            // run Check first.
            if (dic.TryGetValue(type, out costFunc))
            {
                costFunc.Cost(player, num);
            }
        }
    }
}
