/*
 * The game server stand-in's replies to the requests that cost or credit: the shop (3501), its
 * restock (3502), the camp (3507), idle earnings (3500) and sign-in (3504); and Credit, which the
 * replies that carry rewards (tasks, plans, skill-tree floors, battles, items) use, and the
 * payments that the practice screens' replies take (gongfa points, items). Each changes
 * the player held the way the request says, with the values that the shipped tables and the
 * game's own helpers give (CostMgr, bnCommonHelper, bnRewardHelper, over a PlayerData on the held
 * data), and sends each changed field back in "extraResponse". A cost that the player can't pay is
 * refused (errType 3, errDesc as CostMgr words it) and changes nothing. No other rule is rebuilt.
 */
using System;
using System.Collections.Generic;
using DraroTia;
using DraroTia.Business;
using Game.Config;
using Swift;
using Swift.Lib;
using Swift.Server;

namespace StandIn.Server
{
    public partial class GameServer
    {
        // bonus type (BonusType; CostMgr.Type numbers the currencies alike) -> the part of the
        // player that holds it, that part's refresh key and the field, as PlayerData reads them
        private static readonly Dictionary<int, string[]> credited = new Dictionary<int, string[]>()
        {
            { BonusType.Gem, new[] { "profile", "playerP", "gem" } },
            { BonusType.Money, new[] { "profile", "playerP", "money" } },
            { BonusType.DisbandCoin, new[] { "profile", "playerP", "dCoin" } },
            { BonusType.GongfaPoint, new[] { "growprofile", "growP", "gfp" } },
            { BonusType.AFK_Money, new[] { "growprofile", "growP", "afkm" } },
            { BonusType.AFK_Gem, new[] { "growprofile", "growP", "afkg" } },
            { BonusType.AFK_DisbandCoin, new[] { "growprofile", "growP", "afkd" } },
            { BonusType.AFK_GongfaPoint, new[] { "growprofile", "growP", "afkgf" } },
            { BonusType.qixuezizhi, new[] { "profile", "playerP", "qxzz" } },
            { BonusType.gongjizizhi, new[] { "profile", "playerP", "gjzz" } },
            { BonusType.fangyuzizhi, new[] { "profile", "playerP", "fyzz" } },
            { BonusType.bingqizizhi, new[] { "profile", "playerP", "bqzz" } },
            { BonusType.waigongzizhi, new[] { "profile", "playerP", "wgzz" } },
            { BonusType.neigongzizhi, new[] { "profile", "playerP", "ngzz" } },
        };

        // a camp building's level field, by TentCateDefine, as GrowProfile.GetBuildLevel reads it
        private static readonly string[] buildLevels = { null, "bmlvl", "bglvl", "bdlvl", "bgflvl", "brdlvl" };

        // request: the client's {args: {...}, _p1: cookie}
        private static void Economy(Dbase player, ushort msgID, Dbase request, Dbase reply)
        {
            if (player == null)
            {
                return;
            }
            Dbase args = request.QueryDbase("args");
            var refresh = new List<Dbase>();
            string refused = null;
            switch (msgID)
            {
                case 3501:
                    refused = Buy(player, args.QueryInt("id"), refresh);
                    break;
                case 3502:
                    refused = Restock(player, args.QueryInt("type"), refresh);
                    break;
                case 3507:
                    refused = Upgrade(player, args.QueryInt("ca"), refresh);
                    break;
                case 3500:
                    reply["bonusLst"] = IdleEarnings(player, refresh);
                    break;
                case 3504: // sign-in: the day's rewards, as the sign and reward tables give them, and its bit
                    int day = args.QueryInt("sign");
                    Dbase profile = player.QueryDbase("profile");
                    SignInfo info = ConfigMgr.Instance.GetSignInfo(day);
                    if ((profile.QueryInt("sign") & (1 << day)) != 0)
                    {
                        refused = "今日已签到";
                        break;
                    }
                    reply["bonusLst"] = info == null ? new List<Dbase>() : bnRewardHelper.GetRewards(info.reward_id);
                    Credit(player, reply.QueryDbaseList("bonusLst"), refresh);
                    profile["sign"] = profile.QueryInt("sign") | (1 << day);
                    refresh.Add(Refresh("playerP", "sign", profile["sign"]));
                    break;
                default:
                    return;
            }
            if (!Refused(reply, refused))
            {
                reply["extraResponse"] = refresh.ToArray();
            }
        }

        // Makes REPLY a refusal (errType 3, errDesc REFUSED) when there is a reason; says whether.
        private static bool Refused(Dbase reply, string refused)
        {
            if (refused != null)
            {
                reply["errType"] = ErrType.COMMON_ERR;
                reply["errDesc"] = refused;
            }
            return refused != null;
        }

        // 3501: the row's goods go into the bag, its price comes off the currency it names and the
        // row is sold out (so).
        private static string Buy(Dbase player, int id, List<Dbase> refresh)
        {
            ShopInfo info = ConfigMgr.Instance.GetShopInfo(id);
            Dbase row = info == null ? null : player.QueryDbase("shop" + info.page).QueryDbase(id.ToString());
            if (row == null || row.QueryBoolean("so"))
            {
                return "已售罄";
            }
            string refused = Pay(player, info.cost_type, info.cost_num, refresh);
            if (refused != null)
            {
                return refused;
            }
            Credit(player, new List<Dbase>() { row.QueryDbase("item") }, refresh);
            row["so"] = true;
            refresh.Add(Refresh("shop" + info.page, id.ToString(), row));
            return null;
        }

        // 3502, the money shop (the one that the client restocks): the day's count (statistic 33)
        // rises by one and the page is drawn anew, none sold out; past the day's free restock it
        // costs what bnCommonHelper.CalcShopRefreshPrice gives.
        private static string Restock(Dbase player, int type, List<Dbase> refresh)
        {
            if (type != (int)EmShopType.T_NORMAL_SHOP)
            {
                return null;
            }
            string refused = Pay(player, (int)CostMgr.Type.Money, bnCommonHelper.CalcShopRefreshPrice(View(player)), refresh);
            if (refused != null)
            {
                return refused;
            }
            refresh.Add(Count(player, StatisticKey.MoneyShopRefreshTimes_Daily));
            Dbase page = NewPlayer.Shop(ConfigMgr.Instance, type, player.QueryDbase("profile").QueryInt("neili"));
            player["shop" + type] = page;
            refresh.Add(new Dbase()
            {
                { "id", ExtraResponseIds.RefreshSimpleData },
                { "data", new Dbase() { { "rKey", "shop" + type }, { "rInfo", page }, { "rC", 1 } } },
            });
            return null;
        }

        // 3507: the building's level rises by one, for the cost that its row for the current level
        // names; its idle output (the rate of the row's product type) follows the new level's row:
        // a row's product_num is a second's output (TentItemCtrl shows it times 60 a minute), an
        // idle rate a cycle's (AFKDlg and bnCommonHelper.GetAFKProduct), so it is credited times
        // AfkCycleTime.
        private static string Upgrade(Dbase player, int ca, List<Dbase> refresh)
        {
            int lvl = View(player).GrowProfile.GetBuildLevel(ca);
            TentUpgradeInfo row = ConfigHelper.GetTUInfo(ca, lvl);
            TentUpgradeInfo next = ConfigHelper.GetTUInfo(ca, lvl + 1);
            if (row == null || next == null)
            {
                return ConfigMgr.Instance.GetTentInfo(ca).upgrade_desc;
            }
            string refused = Pay(player, row.require_type, row.require_num, refresh);
            if (refused != null)
            {
                return refused;
            }
            player.QueryDbase("growprofile")[buildLevels[ca]] = lvl + 1;
            refresh.Add(Refresh("growP", buildLevels[ca], lvl + 1));
            Credit(player, new List<Dbase>() { BonusUtil.BuildBonus(next.product_type, (next.product_num - row.product_num) * GlobalConst.AfkCycleTime) }, refresh);
            return null;
        }

        // 3500: what AFKDlg shows, credited: each idle rate (bnCommonHelper.GetAFKProduct) times the
        // cycles since the last claim (at most AfkMaxTime and the growth's AFK_MaxTimeAdd); the clock starts anew.
        private static List<Dbase> IdleEarnings(Dbase player, List<Dbase> refresh)
        {
            PlayerData view = View(player);
            long now = TimeUtil.GetTime();
            long time = Math.Min((now - view.Profile.AFKLastGetTime) / 1000, GlobalConst.AfkMaxTime + view.GrowProfile.AFK_MaxTimeAdd);
            int amp = (int)(1.0 * time / GlobalConst.AfkCycleTime);
            var bonusLst = new List<Dbase>();
            foreach (var pair in bnCommonHelper.GetAFKProduct(view))
            {
                if ((int)(pair.Value * amp) > 0)
                {
                    bonusLst.Add(BonusUtil.BuildBonus(pair.Key, (int)(pair.Value * amp)));
                }
            }
            Credit(player, bonusLst, refresh);
            view.Profile.AFKLastGetTime = now;
            refresh.Add(Refresh("playerP", "afklgt", now));
            return bonusLst;
        }

        // The game's own PlayerData over the held data (it reads and writes the same Dbases), for
        // the game's helpers.
        private static PlayerData View(Dbase player)
        {
            return new PlayerData(string.Empty, player);
        }

        // Takes a cost in a currency (CostMgr.Type) through the game's CostMgr; returns why the
        // player can't pay it (nothing is taken then), or null.
        private static string Pay(Dbase player, int type, int num, List<Dbase> refresh)
        {
            PlayerData view = View(player);
            string refused = CostMgr.Instance.Check(view, type, num);
            if (!string.IsNullOrEmpty(refused))
            {
                return refused;
            }
            CostMgr.Instance.Cost(view, type, num);
            string[] field;
            if (credited.TryGetValue(type, out field))
            {
                refresh.Add(Refresh(field[1], field[2], player.QueryDbase(field[0])[field[2]]));
            }
            return null;
        }

        // Takes NUM of a point that the player holds (credited) and CostMgr does not cost (gongfa
        // points); returns why the player can't pay it (nothing is taken then), or null.
        private static string PayPoints(Dbase player, int type, int num, List<Dbase> refresh)
        {
            string[] field = credited[type];
            if (player.QueryDbase(field[0]).QueryInt(field[2]) < num)
            {
                return ConfigMgr.Instance.GetLootTypeInfo(type).name + "不足";
            }
            Credit(player, new List<Dbase>() { BonusUtil.BuildBonus(type, -num) }, refresh);
            return null;
        }

        // Takes NUM of item ID from its stacks that no hero wears (bnCommonHelper's unused count);
        // returns why the player can't (nothing is taken then), or null.
        private static string TakeItem(Dbase player, int id, int num, List<Dbase> refresh)
        {
            PlayerData view = View(player);
            if (bnCommonHelper.GetUnusedStuffCount(view, id) < num)
            {
                return ConfigMgr.Instance.GetItemInfo(id).name + "不足";
            }
            foreach (Stuff st in view.StuffMgr.GetStuffs(new[] { id }, false))
            {
                int taken = Math.Min(num, st.Count);
                if (taken == 0)
                {
                    break;
                }
                Take(player, st.Token, taken, refresh);
                num -= taken;
            }
            return null;
        }

        // Credits rewards (BonusUtil's {type, num, para}): an item goes into the bag; a currency,
        // point, idle rate or aptitude (credited) is added; other kinds are not held here.
        private static void Credit(Dbase player, List<Dbase> bonusLst, List<Dbase> refresh)
        {
            foreach (Dbase bonus in bonusLst)
            {
                string[] field;
                if (bonus.QueryInt("type") == BonusType.Item)
                {
                    AddItem(player, bonus.QueryInt("para"), bonus.QueryInt("num"), refresh);
                }
                else if (credited.TryGetValue(bonus.QueryInt("type"), out field))
                {
                    Dbase part = player.QueryDbase(field[0]);
                    part[field[2]] = part.QueryInt(field[2]) + bonus.QueryInt("num");
                    refresh.Add(Refresh(field[1], field[2], part[field[2]]));
                }
            }
        }

        // Puts NUM of item ID into the bag: onto its stack that has room (StuffContainer's
        // GetNotFullStuff), else into new stacks of at most its `stacked`.
        private static void AddItem(Dbase player, int id, int num, List<Dbase> refresh)
        {
            Dbase stuffs = player.QueryDbase("stuffprofile");
            int stacked = Math.Max(1, ConfigMgr.Instance.GetItemInfo(id).stacked);
            while (num > 0)
            {
                Stuff open = View(player).StuffMgr.GetNotFullStuff(id, 1);
                string token = open == null ? null : open.Token;
                for (int n = stuffs.Count + 1; token == null; n++)
                {
                    if (!stuffs.ContainsKey("s" + n))
                    {
                        token = "s" + n;
                        stuffs[token] = new Dbase() { { "token", token }, { "id", id }, { "count", 0 } };
                    }
                }
                Dbase stuff = stuffs.QueryDbase(token);
                int add = Math.Min(num, stacked - stuff.QueryInt("count"));
                stuff["count"] = stuff.QueryInt("count") + add;
                num -= add;
                refresh.Add(Refresh("stuffP", token, stuff));
            }
        }

        // Takes NUM from the stack TOKEN; an emptied stack leaves the bag.
        private static void Take(Dbase player, string token, int num, List<Dbase> refresh)
        {
            Dbase stuffs = player.QueryDbase("stuffprofile");
            Dbase stuff = stuffs.QueryDbase(token);
            stuff["count"] = stuff.QueryInt("count") - num;
            if (stuff.QueryInt("count") <= 0)
            {
                stuffs.Remove(token);
                stuff = null;
            }
            refresh.Add(Refresh("stuffP", token, stuff));
        }
    }
}
