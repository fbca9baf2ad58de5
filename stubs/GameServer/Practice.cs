/*
 * The game server stand-in's replies to the practice screens' requests (skill tree, gongfa,
 * training plans, tasks, expectations, targets, activities): a plain success with the keys each
 * callback reads (empty lists where it reads lists). Where a callback reads the player's new state
 * after the reply (3800 plan: fatigue, 3930 gongfa, 3950 drug, 3300 task), the reply carries that
 * state as a server would, in "extraResponse" (the request's own effect only); a plan, a gongfa and
 * a drug also count for the tasks. The rewards that the client shows for a plan (its courses' rows)
 * and a task are credited (Economy.cs). A gongfa's next point takes the cost that GongfaDlg shows
 * for it, a drug the drugs used; the player short of them is refused and nothing changes.
 * Replies: a test puts a reply here to have the server answer a request id with it instead.
 */
using System.Collections.Generic;
using System.Linq;
using DraroTia;
using DraroTia.Business;
using Game.Config;
using Swift.Lib;

namespace StandIn.Server
{
    public partial class GameServer
    {
        public Dictionary<ushort, Dbase> Replies { get; } = new Dictionary<ushort, Dbase>();

        // the item that a gongfa's key point takes (GongfaDlg.ItemID)
        private const int GongfaItem = 3201;

        // the fatigue that one of each drug takes off: DlgPlanUseDrug's table, as the items' text says
        private static readonly Dictionary<int, int> drugs = new Dictionary<int, int>()
        {
            { 3034, 30 }, { 3033, 20 }, { 3032, 10 }, { 3031, 5 }, { 3030, 1 },
        };

        // request: the client's {args: {...}, _p1: cookie}
        private static void Practice(Dbase player, ushort msgID, Dbase request, Dbase reply)
        {
            Dbase args = request == null ? null : request.QueryDbase("args");
            switch (msgID)
            {
                case 3800: // plan: the skills that rose a level; the fatigue its courses add
                    reply["sk"] = new List<int>();
                    if (player != null)
                    {
                        Dbase profile = player.QueryDbase("profile");
                        profile["fatigue"] = profile.QueryInt("fatigue")
                            + args.QueryList<int>("cidlist").Sum(cid => ConfigMgr.Instance.GetCourseInfo(cid).add_fatigue);
                        var changed = Counted(player, StatisticKey.ScheduleTimes).Append(Refresh("playerP", "fatigue", profile["fatigue"])).ToList();
                        PlayerData view = View(player);
                        foreach (int cid in args.QueryList<int>("cidlist"))
                        {
                            Credit(player, bnRewardHelper.GetRewards(bnCommonHelper.GetCourseReward(view, ConfigMgr.Instance.GetCourseInfo(cid))), changed);
                        }
                        reply["extraResponse"] = changed.ToArray();
                    }
                    break;
                case 3950: // fatigue drug: NUM of item ID leave the bag, each taking its part off the fatigue
                    reply["result"] = new List<Dbase>();
                    if (player != null)
                    {
                        int id = args.QueryInt("id");
                        int num = args.QueryInt("num");
                        var used = new List<Dbase>();
                        // the dialog picks none when the bag holds none: too few as well
                        if (Refused(reply, num > 0 ? TakeItem(player, id, num, used) : ConfigMgr.Instance.GetItemInfo(id).name + "不足"))
                        {
                            break;
                        }
                        Dbase profile = player.QueryDbase("profile");
                        profile["fatigue"] = System.Math.Max(0, profile.QueryInt("fatigue") - drugs[id] * num);
                        used.AddRange(Counted(player, StatisticKey.DrugTimes));
                        used.Add(Refresh("playerP", "fatigue", profile["fatigue"]));
                        reply["extraResponse"] = used.ToArray();
                    }
                    break;
                case 3301: // activity tier, daily (RpcFuncs)
                case 3302: // activity tier, weekly
                    reply["bonusLst"] = new List<Dbase>();
                    break;
                case 3921: // target reward (RpcFuncs)
                    reply["upReward"] = new List<Dbase>();
                    break;
                case 3930: // gongfa: on to its next point, for its cost: a key point's items, else gongfa points
                    if (player != null)
                    {
                        Dbase gf = player.QueryDbase("growprofile").QueryDbase("gf");
                        string gfid = args.QueryInt("gfid").ToString();
                        GongfaInfo info = ConfigMgr.Instance.GetGongfaInfo(args.QueryInt("gfid"));
                        int next = bnCommonHelper.GetNextGongfaPoint(info.grade, gf.QueryInt(gfid));
                        GongfaEffectInfo cost = ConfigMgr.Instance.GetGongfaEffectInfo(next);
                        var paid = new List<Dbase>();
                        if (Refused(reply, cost.key_point == 1 ? TakeItem(player, GongfaItem, cost.item_num, paid)
                            : PayPoints(player, BonusType.GongfaPoint, cost.gongfa_point, paid)))
                        {
                            break;
                        }
                        gf[gfid] = next;
                        paid.AddRange(Counted(player, StatisticKey.GongfaActivateTimes_Daily));
                        paid.Add(Refresh("growP", "gf", gf));
                        reply["extraResponse"] = paid.ToArray();
                    }
                    break;
                case 3300: // task reward: taken (2), and credited
                    if (player != null)
                    {
                        int[] task = (int[])player.QueryDbase("profile")["task"];
                        task[args.QueryInt("taskid")] = 2;
                        var taken = new List<Dbase>() { Refresh("playerP", "task", task) };
                        Credit(player, bnRewardHelper.GetRewards(ConfigMgr.Instance.GetTaskInfo(args.QueryInt("taskid")).reward_id), taken);
                        reply["extraResponse"] = taken.ToArray();
                    }
                    break;
            }
        }

        // A plan or a gongfa counts in the statistic that the task rows read (effect_para); a task
        // not done whose count is met is done (1).
        private static Dbase[] Counted(Dbase player, string key)
        {
            Dbase counted = Count(player, key);
            int count = player.QueryDbase("statprofile").QueryInt(key);
            int[] task = (int[])player.QueryDbase("profile")["task"];
            foreach (TaskInfo info in ConfigMgr.Instance.GetTaskInfos().Values)
            {
                if (info.effect_para.ToString() == key && task[info.id] == 0 && count >= info.task_require)
                {
                    task[info.id] = 1;
                }
            }
            return new Dbase[] { counted, Refresh("playerP", "task", task) };
        }

        // One more in a statistic (StatisticProfile's keys), and its push.
        private static Dbase Count(Dbase player, string key)
        {
            Dbase stat = player.QueryDbase("statprofile");
            stat[key] = stat.QueryInt(key) + 1;
            return Refresh("staticP", key, stat[key]);
        }

        // A push of one changed field, as DraroTia.PlayerData.Refresh reads it.
        private static Dbase Refresh(string rKey, string key, object value)
        {
            return new Dbase()
            {
                { "id", ExtraResponseIds.RefreshSimpleData },
                { "data", new Dbase() { { "rKey", rKey }, { "rInfo", new Dbase() { { key, value } } } } },
            };
        }
    }
}
