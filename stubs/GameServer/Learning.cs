/*
 * The game server stand-in's replies to the skill tree's requests, with the state the client reads
 * after them, in "extraResponse", as a server would (the request's own effect only):
 * - 4000 {fr}: the floor is open (growprofile.skf[fr] = 1) and its reward credited (Economy.cs);
 * - 4010 {sk}: the skill of that group is learned at level 1 (a skillprofile entry, token "k<sk>")
 *   for the items that its skill_tree row names (those bnCommonHelper.CanSkillLearned asks for);
 *   short of them, it is refused and nothing changes.
 */
using System.Collections.Generic;
using Swift.Lib;

namespace StandIn.Server
{
    public partial class GameServer
    {
        // request: the client's {args: {...}, _p1: cookie}
        private static void Learning(Dbase player, ushort msgID, Dbase request, Dbase reply)
        {
            if (player == null || (msgID != 4000 && msgID != 4010))
            {
                return;
            }
            Dbase args = request.QueryDbase("args");
            if (msgID == 4000)
            {
                Dbase skf = player.QueryDbase("growprofile").QueryDbase("skf");
                skf[args.QueryInt("fr").ToString()] = 1;
                var opened = new List<Dbase>() { Refresh("growP", "skf", skf) };
                Credit(player, DraroTia.Business.bnRewardHelper.GetRewards(Game.Config.ConfigMgr.Instance.GetSkillTreeFloorInfo(args.QueryInt("fr")).reward_id), opened);
                reply["extraResponse"] = opened.ToArray();
                return;
            }
            int gid = args.QueryInt("sk");
            Game.Config.SkillTreeInfo row = Game.Config.ConfigHelper.GetSkillTreeInfo(gid);
            var learned = new List<Dbase>();
            if (Refused(reply, TakeItem(player, row.item_id, row.item_num, learned)))
            {
                return;
            }
            string token = "k" + gid;
            var skill = new Dbase() { { "token", token }, { "gid", gid }, { "lvl", 1 } };
            player.QueryDbase("skillprofile")[token] = skill;
            learned.Add(Refresh("skillP", token, skill));
            reply["extraResponse"] = learned.ToArray();
        }
    }
}
