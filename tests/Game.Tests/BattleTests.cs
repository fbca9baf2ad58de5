using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using DraroTia;
using DraroTia.Battle;
using Game.Config;
using Swift.Lib;
using Xunit;

public class BattleTests
{
    static BattleTests()
    {
        // the shipped tables, read as the game reads them (LoginTests points the paths at them)
        RuntimeHelpers.RunClassConstructor(typeof(LoginTests).TypeHandle);
        StandIn.Server.Program.LoadConfigs();
        ScriptMgr.Instance.Init();
    }

    // The player's hero h1 (hero row 1) with its stats in the profile, as the server sends them.
    static PlayerData Player()
    {
        var profile = new Dbase() { { "qx", 300 }, { "gj", 60 }, { "fy", 20 }, { "bq", 10 }, { "wg", 10 }, { "ng", 10 }, { "af", 10 }, { "neili", 1 } };
        var hero = new Dbase() { { "token", "h1" }, { "id", 1 }, { "level", 1 }, { "role", true }, { "equip", new Dbase() } };
        var player = new PlayerData("g1", new Dbase() { { "profile", profile }, { "heroprofile", new Dbase() { { "h1", hero } } } });
        player.Init();
        return player;
    }

    // (round, action) of the first fight, for one type and camp
    static List<(int round, Dbase act)> Actions(Dbase report, ReportType type, int camp)
    {
        Dbase fight = report.QueryDbase("f0");
        return Enumerable.Range(0, fight.QueryInt("rcnt"))
            .SelectMany(r => fight.QueryDbase("r" + r).QueryDbaseList("seq").Select(a => (r, a)))
            .Where(x => x.a.QueryInt("type") == (int)type && x.a.QueryInt("camp") == camp).ToList();
    }

    [Fact]
    public void StageBattleIsPlayedToTheEndAndItsPoisonWearsOff()
    {
        // stage 1: npc 1 (fight 1: 200 hp, skill 1 costs 100 energy and poisons for 2 rounds, 5 a round)
        StageInfo stage = ConfigMgr.Instance.GetStageInfo(1);
        Battle b = BattleMgr.NewBattle(Player(), new List<string>() { "h1" }, stage.Npcs.Select(n => n.ToString()).ToList());
        b.RunBattle();
        Dbase report = b.report.GetData();

        // equal neili (0 each): both sides lose 20% hp first; then the npc falls and the left side wins
        Assert.Equal(0, report.QueryInt("nlcamp"));
        Assert.Equal(1, report.QueryInt("r"));
        Assert.Equal(0, b.lstRightHero[0].hp);
        Assert.Equal(0, report.QueryDbaseList("rhero")[0].QueryInt("left"));
        Assert.Equal(1, report.QueryInt("fcnt"));

        // the hero's hp fell by exactly the damage reported against it
        var hurts = Actions(report, ReportType.Damage, 1);
        Assert.Equal(300 - 60 - hurts.Sum(x => x.act.QueryInt("dmg")), b.lstLeftHero[0].hp);

        // the npc's skill poisoned the hero: 5 at the end of that round and the next, then it wore off
        var poisoned = Actions(report, ReportType.Buff, 1)[0];
        var cured = Actions(report, ReportType.RemoveBuff, 1)[0];
        Assert.Equal(1, poisoned.act.QueryInt("buff"));
        Assert.Equal(1, cured.act.QueryInt("buff"));
        Assert.Equal(poisoned.round + 1, cured.round);
        Assert.Contains(hurts, x => x.round == poisoned.round && x.act.QueryInt("dmg") == 5);
        Assert.Contains(hurts, x => x.round == cured.round && x.act.QueryInt("dmg") == 5);
    }
}
