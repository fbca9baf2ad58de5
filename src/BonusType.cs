/// <summary>
/// Integer codes for reward and attribute kinds, grouped into numeric bands: currencies from 1 to
/// 12, Hero, Item and ResourceByTime from 21, SkillExp at 24, the AFK_ codes from 31, the lowercase
/// attribute codes from 99 to 116, combat stats from 200 and effect bonuses from 300. Two static
/// lookups turn a code into its display name or description through the loot-type config.
/// </summary>
public class BonusType {
    public const int Gem = 1;
    public const int FriendShip = 2;
    public const int Money = 3;

    public const int Prestige = 4;
    public const int SectExp = 5;
    public const int HeroExp = 6;

    public const int Soul = 7;

    public const int DisbandCoin = 8;
    public const int GuildCoin = 9;
    public const int PuzzleCoin = 10;
    public const int PvpCoin = 11;
    public const int GongfaPoint = 12;

    /// <summary>
    /// The codes jump from 12 to 21 here, and every value must stay unique across the class, since
    /// one int names any bonus kind.
    /// </summary>
    public const int Hero = 21;
    public const int Item = 22;
    public const int ResourceByTime = 23;

    public const int SkillExp = 24;

    /// <summary>
    /// The AFK_ codes mirror Money (3), Gem (1), DisbandCoin (8) and GongfaPoint (12) in their own
    /// band starting at 31.
    /// </summary>
    public const int AFK_Money = 31;
    public const int AFK_Gem = 32;
    public const int AFK_DisbandCoin = 33;
    public const int AFK_GongfaPoint = 34;

    public const int Fatigue = 100;
    /// <summary>
    /// Codes 101 to 106 pair with 111 to 116 at a distance of 10, e.g. qixuezizhi 101 and qixue
    /// 111.
    /// </summary>
    public const int qixuezizhi = 101;
    public const int gongjizizhi = 102;
    public const int fangyuzizhi = 103;
    public const int bingqizizhi = 104;
    public const int waigongzizhi = 105;
    public const int neigongzizhi = 106;
    public const int qixue = 111;
    public const int gongji = 112;
    public const int fangyu = 113;
    public const int bingqi = 114;
    public const int waigong = 115;
    public const int neigong = 116;
    /// <summary>
    /// neiliexp is 99, one below Fatigue's 100, so it is out of numeric order with the block around
    /// it.
    /// </summary>
    public const int neiliexp = 99;

    /// <summary>
    /// Codes 200 to 209 form a contiguous band with no gaps.
    /// </summary>
    public const int neili = 200;
    public const int attackfirst = 201;
    public const int BQProtect = 202;
    public const int WGProtect = 203;
    public const int NGProtect = 204;
    public const int Hit = 205;
    public const int Dodge = 206;
    public const int Block = 207;
    public const int Critical = 208;
    public const int CriticalProtect = 209;

    public const int NeiliSpeedAdd = 300;	       // 内息速度加成
    public const int TiaoXiEffectAdd = 301;        // 调息效果加成
    public const int TiaoxiTimesAdd = 302;         // 调息次数加成
    public const int DrugEffectAdd = 303;          // 药效加成
    public const int DrugTimesAdd = 304;		   // 药效次数加成
    public const int FatigueLimitAdd = 305;		   // 疲劳值上限加成
    public const int FatigueRecoverAdd = 306;      // 疲劳恢复速度加成
    public const int SkillExpAdd = 307;            // 武学经验效率加成
    public const int EnemyPunishAdd = 308;         // 攻击致伤加成
    public const int SelfPunishReduce = 309;       // 自伤减免
    public const int InitEnergyAdd = 310;          // 初始能量加成
    public const int AttackEnergyAdd = 311;        // 攻击增加能量加成
    public const int HurtEnergyAdd = 312;          // 受伤增加能量加成
    public const int SkillEnergyAdd = 313;         // 释放武学能量减少
    public const int AFKMaxTimeAdd = 314;          // 挂机上限加成

    /// <summary>
    /// Returns string.Empty rather than null when the config manager has no loot-type entry for
    /// btype, so the result can be shown directly.
    /// </summary>
    public static string GetBonusName(int btype) {
        var linfo = Game.Config.ConfigMgr.Instance.GetLootTypeInfo(btype);
        return linfo == null ? string.Empty : linfo.name;
    }
    /// <summary>
    /// Same lookup as GetBonusName but reads desc, with the same string.Empty fallback for unknown
    /// codes.
    /// </summary>
    public static string GetBonusDesc(int btype) {
        var linfo = Game.Config.ConfigMgr.Instance.GetLootTypeInfo(btype);
        return linfo == null ? string.Empty : linfo.desc;
    }
}
