using System.Collections.Generic;
using Swift.Lib;
using DraroTia;
using Game;

// 战斗特定需求->放这（着重客户端和服务端两个版本同步通用）
namespace DraroTia.Battle
{
    // PVP的战斗管理
    public class PVPBattleMgr
    {
        /// <summary>
        /// Both sides are marked as non-NPC whatever the flags; each camp gets exactly one hero.
        /// isAttackFirst/isSimulate (named by DlgOtherHeroInfo) are not read: Battle orders each fight by quick and always keeps the report.
        /// </summary>
        public static Battle NewBattle(Dbase leftDb, Dbase rightDb
            , bool l_isPlayer = true, bool r_isPlayer = false, bool isAttackFirst = true, bool isSimulate = false)
        {
            var b = new Battle();
            b.report = new BattleReport();
            b.l_isNpc = 0;
            b.r_isNpc = 0;

            PrepareHero(leftDb, l_isPlayer, (int)Battle.Camp.LEFT, b.lstLeftHero);
            PrepareHero(rightDb, r_isPlayer, (int)Battle.Camp.RIGHT, b.lstRightHero);

            SetBattleIntf(b.lstLeftHero, b);
            SetBattleIntf(b.lstRightHero, b);

            return b;
        }

        //根据角色数据创建战斗角色
        static void PrepareHero(Dbase heroDb, bool isPlayer
            , int camp, List<BattleHeroData> heroList)
        {
            // Clears the list first, so a reused list never keeps heroes from an earlier battle.
            heroList.Clear();
            BattleHeroData bhero = CreateHero(heroDb);
            bhero.camp = camp;
            bhero.index = 0;
            heroList.Add(bhero);
        }
        //有数据，直接创建
        static BattleHeroData CreateHero(Dbase db)
        {
            BattleHeroData bhero = new BattleHeroData(db.QueryInt("id"));
            bhero.isNpc = false;
            bhero.LoadDbaseProper(db);
            return bhero;
        }
        // 设置互相接口
        static void SetBattleIntf(List<BattleHeroData> lst, IBattle ibat)
        {
            if (ibat == null)
            {
                return;
            }
            for (int i = 0; i < lst.Count; i++)
            {
                lst[i].Owner = ibat;
            }
        }
    }
}
