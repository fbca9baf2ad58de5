/*
 * Represents one hero entity whose stored fields (token, config id, level, role flag, three skill
 * slots and an equipment table) live in the entity's keyed store. The constructor writes defaults
 * for any key a loaded Dbase lacks. Combat stats are not stored: each getter starts from the
 * owning PlayerData's Profile value and passes it through the result of
 * bnCommonHelper.HeroEquipAddCalc for this hero. Resistances and PvP punishment values are read
 * straight from the owner. The remaining methods manage the three skill slots by token and the
 * equipment slots keyed by index string, returning the token that was displaced.
 */
using Swift;
using Swift.Lib;
using System;
using DraroTia.Business;
using Game.Config;
namespace DraroTia
{
    public class Hero : Entity
    {
        public Hero(Container container, string index, Dbase db = null, bool isDirty = true)
            : base(container, index, db, isDirty)
        {
            // Token always mirrors the container index, whether the hero is new or loaded.
            Token = index;

            // With no Dbase, every field gets its default and the constructor stops; with one,
            // only the keys it lacks are filled, so loaded values are kept.
            if (null == db)
            {
                // id赋初值
                id = 0;
                Level = 1;
                IsRole = false;
                S1 = string.Empty;
                S2 = string.Empty;
                S3 = string.Empty;
                Equip = new Dbase();
                return;
            }

            if (!db.ContainsKey("id"))
            {
                id = 0;
            }
            if (!db.ContainsKey("level"))
            {
                Level = 1;
            }
            if (!db.ContainsKey("role"))
            {
                IsRole = false;
            }
            if (!db.ContainsKey("s1"))
            {
                S1 = string.Empty;
            }
            if (!db.ContainsKey("s2"))
            {
                S2 = string.Empty;
            }
            if (!db.ContainsKey("s3"))
            {
                S3 = string.Empty;
            }
            if (!db.ContainsKey("equip"))
            {
                Equip = new Dbase();
            }
        }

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
            get { return Get<int>("level"); }
            set { Set("level", value); }
        }

        public bool IsRole
        {
            get { return Get<bool>("role"); }
            set { Set("role", value); }
        }

        public string S1
        {
            get { return Get<string>("s1"); }
            set { Set("s1", value); }
        }

        public string S2
        {
            get { return Get<string>("s2"); }
            set { Set("s2", value); }
        }

        public string S3
        {
            get { return Get<string>("s3"); }
            set { Set("s3", value); }
        }

        public Dbase Equip
        {
            get { return Get<Dbase>("equip"); }
            set { Set("equip", value); }
        }

        #region property
        /// <summary> 英雄品阶(不需要存储数据库) </summary>
        public int Quality
        {
            // Rank comes from config for the current id; an id with no HeroInfo gives 0.
            get { return hInfo == null ? 0 : hInfo.rank; }
        }
        /// <summary> 活力值等级(不需要存储数据库) </summary>
        public int VitalityLevel
        {
            // Fixed at 1 whatever the hero's state.
            get { return 1; }
        }
        // hero info
        public HeroInfo hInfo
        {
            // Looked up from config on every access, so changing id (as Upgrade does) changes it
            // at once.
            get { return ConfigMgr.Instance.GetHeroInfo(id); }
        }
        // hero grade info
        public HeroGradeInfo hgInfo
        {
            // Looked up by Level on every access, so UpLevel changes it at once.
            get { return ConfigMgr.Instance.GetHeroGradeInfo(Level); }
        }
        // Hp基础属性
        public int HP
        {
            get
            {
                // The base comes from the owner's Profile, not from this hero, so all heroes of
                // one player share it before the per-hero adjustment.
                float basic = GetOwner<PlayerData>().Profile.QiXue;
                // HeroEquipAddCalc is computed for the "hp" key and this hero, then applied to the
                // float base to give an int; the stats below repeat this with their own key.
                return DraroTia.Business.bnCommonHelper.HeroEquipAddCalc("hp", this).ApplyToVal_Int(basic, true);
            }
        }
        // Attack基础属性
        public int Attack
        {
            get
            {
                float basic = GetOwner<PlayerData>().Profile.GongJi;
                return DraroTia.Business.bnCommonHelper.HeroEquipAddCalc("attack", this).ApplyToVal_Int(basic, true);
            }
        }
        // Defend基础属性
        public int Defend
        {
            get
            {
                float basic = GetOwner<PlayerData>().Profile.FangYu;
                return DraroTia.Business.bnCommonHelper.HeroEquipAddCalc("defence", this).ApplyToVal_Int(basic, true);
            }
        }
        // Agi基础属性
        public int Agi
        {
            get
            {
                float basic = GetOwner<PlayerData>().Profile.BingQi;
                return DraroTia.Business.bnCommonHelper.HeroEquipAddCalc("agi", this).ApplyToVal_Int(basic, true);
            }
        }
        // Str基础属性
        public int Str
        {
            get
            {
                float basic = GetOwner<PlayerData>().Profile.WaiGong;
                return DraroTia.Business.bnCommonHelper.HeroEquipAddCalc("str", this).ApplyToVal_Int(basic, true);
            }
        }
        // Mag基础属性
        public int Mag
        {
            get
            {
                float basic = GetOwner<PlayerData>().Profile.NeiGong;
                return DraroTia.Business.bnCommonHelper.HeroEquipAddCalc("mag", this).ApplyToVal_Int(basic, true);
            }
        }
        // Neili基础属性
        public int Neili
        {
            // Neili and NeiliID skip the per-hero adjustment and return the owner's values
            // directly.
            get { return GetOwner<PlayerData>().Profile.GetNeiliVal(); }
        }
        //Neili阶段编号（不是百分比）
        public int NeiliID
        {
            get
            {
                return GetOwner<PlayerData>().Profile.NeiliID;
            }
        }
        // 先攻基础属性
        public int Quick
        {
            get
            {
                float basic = GetOwner<PlayerData>().Profile.AttackFirst;
                return DraroTia.Business.bnCommonHelper.HeroEquipAddCalc("quick", this).ApplyToVal_Int(basic, true);
            }
        }
        // Hit基础属性
        public int Hit
        {
            get
            {
                float basic = GetOwner<PlayerData>().Profile.Hit;
                return DraroTia.Business.bnCommonHelper.HeroEquipAddCalc("hit", this).ApplyToVal_Int(basic, true);
            }
        }
        // Dodge基础属性
        public int Dodge
        {
            get
            {
                float basic = GetOwner<PlayerData>().Profile.Dodge;
                return DraroTia.Business.bnCommonHelper.HeroEquipAddCalc("dodge", this).ApplyToVal_Int(basic, true);
            }
        }
        // Block基础属性
        public int Block
        {
            get
            {
                float basic = GetOwner<PlayerData>().Profile.Block;
                return DraroTia.Business.bnCommonHelper.HeroEquipAddCalc("block", this).ApplyToVal_Int(basic, true);
            }
        }
        // Critical基础属性
        public int Critical
        {
            get
            {
                float basic = GetOwner<PlayerData>().Profile.Critical;
                return DraroTia.Business.bnCommonHelper.HeroEquipAddCalc("ctc", this).ApplyToVal_Int(basic, true);
            }
        }
        // CriticalProtect基础属性
        public int CriticalProtect
        {
            get
            {
                float basic = GetOwner<PlayerData>().Profile.CriticalProtect;
                return DraroTia.Business.bnCommonHelper.HeroEquipAddCalc("ctcp", this).ApplyToVal_Int(basic, true);
            }
        }
        // 兵器抗性
        public int Weapon_resistance
        {
            // Resistances are taken unchanged from the owner's Profile.
            get { return GetOwner<PlayerData>().Profile.BQProtect; }
        }
        // 外功抗性
        public int Surgery_resistance
        {
            get { return GetOwner<PlayerData>().Profile.WGProtect; }
        }
        // 内功抗性
        public int Magic_resistance
        {
            get { return GetOwner<PlayerData>().Profile.NGProtect; }
        }
        // 内力惩罚减少，自身值（PVP时使用）
        public int NeiliPunishReduce_Self
        {
            // Taken from the owner's GrowProfile, whose Change methods clamp it at zero.
            get { return GetOwner<PlayerData>().GrowProfile.SelfPunishReduce; }
        }
        // 内力惩罚减少，敌方值（PVP时使用）
        public int NeiliPunishAdd_Enemy
        {
            get { return GetOwner<PlayerData>().GrowProfile.EnemyPunishAdd; }
        }
        #endregion 

        /// <summary>
        /// 升品
        /// </summary>
        public void Upgrade()
        {
            // Replaces id with the config's next rank in this hero's group; hInfo must be non-null
            // here, since its group is read for the call.
            this.id = ConfigHelper.GetNextHeroRank(hInfo.group, this.Quality);
        }

        /// <summary>
        /// 升级
        /// </summary>
        public void UpLevel()
        {
            this.Level++;
        }

        /// <summary>
        /// 英雄是否已有技能
        /// </summary>
        /// <returns>true：已有技能</returns>
        public bool HasSkill(int index)
        {
            // Slots are numbered 1 to 3; any other index throws, unlike SetSkill and TakeOffSkill,
            // which ignore it.
            switch (index)
            {
                case 1:
                    return !string.IsNullOrEmpty(S1);
                case 2:
                    return !string.IsNullOrEmpty(S2);
                case 3:
                    return !string.IsNullOrEmpty(S3);
            }
            throw new Exception(LanguageMgr.Instance.GetText("HERO_313", "技能索引错误！"));
        }

        /// <summary>
        /// 验证某装备出战
        /// </summary>
        /// <param name="index">验证所需装备位索引</param>
        /// <returns>true：该装备已装备</returns>
        public bool HasEquip(int index)
        {
            // A slot counts as filled only if its key exists and holds a non-empty token, so slots
            // cleared by TakeOffEquip read as empty.
            return Equip.ContainsKey(index.ToString()) && !string.IsNullOrEmpty(Equip.QueryString(index.ToString()));
        }

        /// <summary>
        /// 验证某装备出战
        /// </summary>
        /// <param name="etoken">验证所需装备</param>
        /// <returns>true：该装备已装备</returns>
        public bool HasEquip(string etoken)
        {
            // An empty token returns false at once, so cleared slots holding empty strings never
            // match.
            if (string.IsNullOrEmpty(etoken)) { return false; }
            foreach (string value in Equip.Values)
            {
                if (value.Equals(etoken))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 验证英雄所有装备出战
        /// </summary>
        /// <returns>有一个装备已装备：true</returns>
        public bool HasEquips()
        {
            // Checks slots 1 to 4 only; keys outside that range are not considered.
            for (int i = 1; i < 5; i++)
            {
                if (HasEquip(i))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 获取指定索引的装备id
        /// </summary>
        public string GetEquip(int index)
        {
            if (HasEquip(index))
            {
                return Equip.QueryString(index.ToString());
            }
            return string.Empty;
        }

        /// <summary>
        /// 获取指定装备位上装备的等级，没有装备返回0
        /// </summary>
        public int GetSlotLevel(int index)
        {
            // An empty slot passes an empty token to GetStuff; a null result gives level 0.
            Stuff st = GetOwner<PlayerData>().StuffMgr.GetStuff(GetEquip(index));
            return st == null ? 0 : st.Level;
        }

        /// <summary>
        /// 技能替换
        /// </summary>
        /// <param name="idx">技能位索引</param>
        /// <param name="stoken">穿戴技能token</param>
        /// <returns>被替换的技能token</returns>
        public string SetSkill(int idx, string stoken)
        {
            string old = string.Empty;
            // Indexes other than 1 to 3 change nothing and return an empty string.
            switch (idx)
            {
                case 1:
                    // The old token is read before the overwrite so the caller can handle the
                    // displaced skill.
                    old = S1;
                    S1 = stoken;
                    break;
                case 2:
                    old = S2;
                    S2 = stoken;
                    break;
                case 3:
                    old = S3;
                    S3 = stoken;
                    break;
            }
            return old;
        }

        /// <summary>
        /// 卸掉技能
        /// </summary>
        public string TakeOffSkill(int idx)
        {
            // Same slot rule as SetSkill, but the slot is set to an empty string.
            string old = string.Empty;
            switch (idx)
            {
                case 1:
                    old = S1;
                    S1 = string.Empty;
                    break;
                case 2:
                    old = S2;
                    S2 = string.Empty;
                    break;
                case 3:
                    old = S3;
                    S3 = string.Empty;
                    break;
            }
            return old;
        }

        /// <summary>
        /// 卸掉技能
        /// </summary>
        /// <param name="stoken">技能token</param>
        public void TakeOffSkill(string stoken)
        {
            // Only the first slot holding the token, checked in the order S1, S2, S3, is cleared.
            if (stoken == S1)
            {
                S1 = string.Empty;
            }
            else if (stoken == S2)
            {
                S2 = string.Empty;
            }
            else if (stoken == S3)
            {
                S3 = string.Empty;
            }
        }

        public string SetEquip(int idx, string etoken)
        {
            // Reads the previous token before overwriting, so the caller gets what was displaced.
            string old = Equip.QueryString(idx.ToString());
            Equip.Set(idx.ToString(), etoken);
            // Assigns the table back through the setter so the change goes through Set under
            // "equip"; TakeOffEquip and ClearEquip do the same.
            Equip = Equip;
            return old;
        }

        public string TakeOffEquip(int idx)
        {
            string old = Equip.QueryString(idx.ToString());
            // The key is kept with an empty value rather than removed, which HasEquip treats as an
            // empty slot.
            Equip.Set(idx.ToString(), string.Empty);
            Equip = Equip;
            return old;
        }

        public void TakeOffEquip(string etoken)
        {
            string idx = string.Empty;
            // Finds the first slot key whose token matches; the key is parsed back to int to reuse
            // TakeOffEquip(int), so keys must be numeric.
            foreach (string key in Equip.Keys)
            {
                if (Equip.QueryString(key) == etoken)
                {
                    idx = key;
                    break;
                }
            }
            // If no slot matches, the table is left untouched.
            if (!string.IsNullOrEmpty(idx))
            {
                TakeOffEquip(int.Parse(idx));
            }
        }

        public void ClearEquip()
        {
            // Removes every slot key, unlike TakeOffEquip, which leaves empty values behind.
            Equip.Clear();
            Equip = Equip;
        }

        public override void Init()
        {
            base.Init();
        }

        /// <summary>
        /// Factory matching the Entity signature; new hides the base static, so callers using Hero
        /// get a Hero.
        /// </summary>
        public static new Entity CreateEntity(Container container, string index, Dbase db, bool isDirty)
        {
            return new Hero(container, index, db, isDirty);
        }
    }
}
