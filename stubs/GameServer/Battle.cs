/*
 * The game server stand-in's reply to a won battle (3750, sent by BattleDlg for a map stage
 * (type 1) or a tower floor (type 2), by TrialDlg for a trial (type 3)). The battle itself is run
 * by the client; nothing is checked or taken. The reply carries the bonus that the stage's or the
 * trial's reward row gives (bonusLst, credited) and, in "extraResponse", the progress the client
 * reads after a win, as a server would:
 * - a stage: the cell's entry in cls holds the last stage won in it (the next one is fought next);
 *   after its last stage the cell is passed (its entry removed); mstage (main) or tstage (tower) is
 *   the stage won; the tower's daily count (statistic 103) is one more;
 * - a trial: the cell is passed; the daily count (statistic 31) is one more.
 * A count goes before the cells, as the map reads it when the cells change.
 */
using System.Collections.Generic;
using System.Linq;
using DraroTia.Business;
using Game.Config;
using Swift.Lib;

namespace StandIn.Server
{
    public partial class GameServer
    {
        // request: the client's {args: {...}, _p1: cookie}
        private static void Battle(Dbase player, ushort msgID, Dbase request, Dbase reply)
        {
            if (msgID != 3750 || player == null)
            {
                return;
            }
            Dbase args = request.QueryDbase("args");
            Dbase profile = player.QueryDbase("profile");
            int cid = args.QueryInt("cid");
            var refresh = new List<Dbase>();
            int rewardId = 0;
            string count;
            if (args.QueryInt("type") == 3)
            {
                TrialInfo trial = ConfigMgr.Instance.GetTrialInfo(args.QueryInt("tid"));
                rewardId = trial == null ? 0 : trial.reward_id;
                profile.QueryDbase("cls").Remove(cid.ToString());
                count = "31";
            }
            else
            {
                int stage = args.QueryInt("stage");
                StageInfo info = ConfigMgr.Instance.GetStageInfo(stage);
                rewardId = info == null ? 0 : info.reward_id;
                List<int> levels = ConfigHelper.GetCellLevels(cid);
                if (levels.Count > 0 && levels.Last() == stage)
                {
                    profile.QueryDbase("cls").Remove(cid.ToString());
                }
                else
                {
                    profile.QueryDbase("cls")[cid.ToString()] = stage;
                }
                bool tower = args.QueryInt("type") == 2;
                profile[tower ? "tstage" : "mstage"] = stage;
                refresh.Add(Refresh("playerP", tower ? "tstage" : "mstage", stage));
                count = tower ? "103" : null;
            }
            if (count != null)
            {
                refresh.Add(Count(player, count));
            }
            refresh.Add(Refresh("playerP", "cls", profile.QueryDbase("cls")));
            reply["bonusLst"] = bnRewardHelper.GetRewards(rewardId);
            Credit(player, reply.QueryDbaseList("bonusLst"), refresh);
            reply["extraResponse"] = refresh.ToArray();
        }
    }
}
