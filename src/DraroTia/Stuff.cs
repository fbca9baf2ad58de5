/*
 * Represents one inventory item. It carries a token equal to its container index, a config id,
 * level, experience, count, and the holder token that marks it as in use. Count changes go through
 * AddCount and ReduceCount, which throw rather than move the stack past its limits. AddExp
 * recomputes the level from accumulated experience.
 */
using Swift.Lib;
using System;

namespace DraroTia
{
    public class Stuff : Entity
    {
        public static Entity CreateEntity(Container container, string index, Swift.Lib.Dbase db, bool isDirty)
        {
            return new Stuff(container, index, db, isDirty);
        }

        public Stuff(Container container, string index, Dbase db = null, bool isDirty = true)
            : base(container, index, db, isDirty)
        {
            // The container index doubles as the token, which StuffContainer.GetStuff matches
            // against.
            Token = index;
            // An item built without an id in its data gets id 0.
            if (db == null)
            {
                id = 0;
            }
            else if (!db.ContainsKey("id"))
            {
                id = 0;
            }
        }

        /// <summary>
        /// token同一时间一定是unique的
        /// </summary>
        public string Token
        {
            get { return Get<string>("token"); }
            set { Set("token", value); }
        }

        public int id
        {
            get { return Get<int>("id"); }
            set { Set("id", value); }
        }

        public int Level
        {
            get { return Get<int>("lvl"); }
            set { Set("lvl", value); }
        }

        public string htoken
        {
            get { return Get<string>("htoken"); }
            set { Set("htoken", value); }
        }

        public int Count
        {
            get { return Get<int>("count"); }
            set { Set("count", value); }
        }

        public int Exp
        {
            get { return Get<int>("exp"); }
            set { Set("exp", value); }
        }

        public bool canCompose;

        private Game.Config.ItemInfo stinfo = null;
        public Game.Config.ItemInfo stInfo
        {
            // The config entry is cached and reloaded whenever id no longer matches the cached
            // one, so ChangeID is picked up on the next read.
            get { if (stinfo == null || stinfo.id != id) stinfo = Game.Config.ConfigMgr.Instance.GetItemInfo(id); return stinfo; }
        }

        public bool Used
        {
            // An item counts as used when htoken names a holder.
            get { return !string.IsNullOrEmpty(htoken); }
        }

        public override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// Level is recomputed from the total experience. At the enhance limit, only val minus
        /// exploss is kept and exploss is returned: with Exp 90, val 20 and exploss 5, Exp becomes
        /// 105 and 5 comes back. Below the limit, all of val is kept and 0 is returned.
        /// </summary>
        public int AddExp(int val)
        {
            int newexp = Exp + val;
            int exploss = 0;
            Level = DraroTia.Business.bnCommonHelper.EquipLevelCalc(stInfo.rank, stInfo.level_id, newexp, out exploss);
            //装备满级了
            if(Level == Game.Config.ConfigHelper.GetEquipEnhanceLimit(stInfo.rank, stInfo.level_id))
            {
                Exp += val - exploss;
                return exploss;
            }
            else
            {
                Exp = newexp;
                return 0;
            }
        }

        public void AddCount(int add)
        {
            int newcount = Count + add;
            // The stack may reach stInfo.stacked but not go past it. When the check fails, Count
            // is left unchanged.
            if (newcount > stInfo.stacked)
            {
                throw new Exception(LanguageMgr.Instance.GetText("STUFF_72", "堆叠数超过限制！"));
            }
            else
            {
                Count += add;
            }
        }

        public void ReduceCount(int reduce)
        {
            // Taking exactly Count is allowed and leaves a zero stack.
            if (reduce > Count)
            {
                throw new Exception(LanguageMgr.Instance.GetText("STUFF_79", "使用数量超过持有数量"));
            }
            else
            {
                Count -= reduce;
            }
        }

        /// <summary>
        /// 获取装备强化后的值
        /// </summary>
        /// <returns></returns>
        public int GetEnhanceValue()
        {
            int newExp = Game.Config.ConfigHelper.GetEnhanceValue(stInfo.rank, stInfo.level_id);
            return Exp + newExp;
        }

        public bool CanUse()
        {
            // An item is usable only when its config sets usable to 1 and the stack holds at least
            // once items.
            if (stInfo.usable != 1)
            {
                return false;
            }

            if (stInfo.once > Count)
            {
                return false;
            }

            return true;
        }

        public void ChangeID(int id)
        {
            this.id = id;
        }
    }
}
