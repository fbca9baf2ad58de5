/*
 * The game server stand-in's replies to the bag's requests, each changing the bag and the player
 * held as the request says (Economy.cs holds Credit, Pay, AddItem and Take), with the values that
 * the shipped tables and the game's own helpers give, and sending the change back in
 * "extraResponse":
 * - 3000 (CD-key): a gift of one of the first usable item row, into the bag;
 * - 2002 (GM, type 1): the item, with its count, into the bag;
 * - 3350/3351/3352: one item used, the whole stack used, the stack dropped; a used item gives the
 *   rewards of the reward rows that its `relation` names, once per item used;
 * - 3200: the materials' experience (as DlgEnhance counts it) goes to the piece (Stuff.AddExp), for
 *   bnCommonHelper.CalcMoneyOnEnhance silver (refused when short); the materials leave the bag;
 * - 3203: the materials leave the bag and the main piece becomes the item of its compose row;
 * - 3202: while the bag holds enough unused pieces of a kind asked to compose one (as
 *   bnCommonHelper counts them), they leave it for one piece of the item of their compose row.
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
        // request: the client's {args: {...}, _p1: cookie}
        private static void Items(Dbase player, ushort msgID, Dbase request, Dbase reply)
        {
            if (player == null)
            {
                return;
            }
            Dbase args = request.QueryDbase("args");
            Dbase stuffs = player.QueryDbase("stuffprofile");
            var refresh = new List<Dbase>();
            switch (msgID)
            {
                case 3000:
                    var gift = ConfigMgr.Instance.GetItemInfos().Values.Where(i => i.usable == 1).OrderBy(i => i.id).FirstOrDefault();
                    reply["bonusLst"] = gift == null ? new List<Dbase>() : new List<Dbase>() { BonusUtil.BuildBonus(BonusType.Item, 1, gift.id) };
                    Credit(player, reply.QueryDbaseList("bonusLst"), refresh);
                    break;
                case 2002:
                    AddItem(player, args.QueryInt("id"), args.QueryInt("num"), refresh);
                    break;
                case 3350:
                case 3351:
                case 3352:
                    string token = args.QueryString("token");
                    Dbase stuff = stuffs.QueryDbase(token);
                    var result = new List<Dbase>();
                    reply["token"] = token;
                    if (msgID != 3352)
                    {
                        reply["result"] = result;
                    }
                    if (stuff == null)
                    {
                        break;
                    }
                    int used = msgID == 3350 ? 1 : stuff.QueryInt("count");
                    if (msgID != 3352)
                    {
                        foreach (Dbase bonus in bnRewardHelper.GetRewards(ConfigMgr.Instance.GetItemInfo(stuff.QueryInt("id")).relation))
                        {
                            result.Add(BonusUtil.BuildBonus(bonus.QueryInt("type"), bonus.QueryInt("num") * used, bonus.QueryInt("para")));
                        }
                        Credit(player, result, refresh);
                    }
                    Take(player, token, used, refresh);
                    break;
                case 3200:
                    string[] mats = args.QueryString("mat").Split('&');
                    PlayerData view = View(player);
                    int exp = 0;
                    foreach (string mat in mats)
                    {
                        Stuff st = (Stuff)view.StuffMgr.Query(mat);
                        exp += st.id == 7 ? st.Count * 10 : st.id == 8 ? st.Count * 1000 : st.GetEnhanceValue();
                    }
                    if (Refused(reply, Pay(player, (int)CostMgr.Type.Money, bnCommonHelper.CalcMoneyOnEnhance(exp), refresh)))
                    {
                        return;
                    }
                    ((Stuff)view.StuffMgr.Query(args.QueryString("etoken"))).AddExp(exp);
                    refresh.Add(Refresh("stuffP", args.QueryString("etoken"), stuffs[args.QueryString("etoken")]));
                    foreach (string mat in mats)
                    {
                        Take(player, mat, stuffs.QueryDbase(mat).QueryInt("count"), refresh);
                    }
                    break;
                case 3203:
                    Stuff main = (Stuff)View(player).StuffMgr.Query(args.QueryString("mainToken"));
                    main.ChangeID(ConfigMgr.Instance.GetItemComposeInfo(main.id).reward_item);
                    refresh.Add(Refresh("stuffP", main.Token, stuffs[main.Token]));
                    foreach (string mat in args.QueryString("matToken").Split('&'))
                    {
                        Take(player, mat, stuffs.QueryDbase(mat).QueryInt("count"), refresh);
                    }
                    reply["bonusLst"] = new List<Dbase>();
                    break;
                case 3202:
                    var composed = new List<Dbase>();
                    for (Stuff piece; (piece = Composable(View(player), args.QueryList<int>("cate"))) != null; )
                    {
                        ItemComposeInfo info = ConfigMgr.Instance.GetItemComposeInfo(piece.id);
                        TakeItem(player, piece.id, info.cost_num, refresh);
                        AddItem(player, info.reward_item, 1, refresh);
                        composed.Add(BonusUtil.BuildBonus(BonusType.Item, 1, info.reward_item));
                    }
                    reply["bonusLst"] = composed;
                    break;
                default:
                    return;
            }
            reply["extraResponse"] = refresh.ToArray();
        }

        // An unused piece of equipment of the kinds (sub types) asked that the bag holds enough of
        // to compose, or null.
        private static Stuff Composable(PlayerData view, List<int> cate)
        {
            foreach (int sub in cate)
            {
                foreach (Stuff st in bnCommonHelper.GetPlayerStuff(view, (int)GlobalConst.StuffType.EquipSlot, sub))
                {
                    ItemComposeInfo info = ConfigMgr.Instance.GetItemComposeInfo(st.id);
                    if (info != null && info.reward_item != 0 && bnCommonHelper.GetStuffCount(view, st.id) >= info.cost_num)
                    {
                        return st;
                    }
                }
            }
            return null;
        }
    }
}
