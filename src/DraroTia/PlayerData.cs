/*
 * Holds one player's client-side data as ten sub-profiles and containers, each built from its own
 * sub-Dbase of the snapshot given to the constructor and each given this object as its domain.
 * Init, Dispose, both exports and Refresh all fan out to the same members. ExportToDbase writes
 * them back under the keys the constructor reads, so its output can rebuild an equal PlayerData.
 * Refresh takes a single update, picks the member named by its rKey and hands it the rInfo
 * payload. Init should run after construction and before use, and after Dispose every member field
 * is null.
 */
using Swift;
using Swift.Lib;
using System;
using System.Collections.Generic;

namespace DraroTia
{
    /// <summary>
    /// 客户端数据域
    /// </summary>
    public class PlayerData : DataDomain
    {
        /// <summary>
        /// When no snapshot is given, an empty Dbase is used so each QueryDbase call below still
        /// has something to query. The base constructor still receives the original null.
        /// </summary>
        public PlayerData(string domainKey, Dbase db = null): base(domainKey, db)
        {
            if (db == null)
            {
                db = new Dbase()
                {

                };
            }
            // Each key here must match the key used in ExportToDbase, or exported data would not
            // load back into the same member.
            profile = new PlayerProfile(this, db.QueryDbase("profile"));
            heroContainer = new HeroContainer(this, db.QueryDbase("heroprofile"));
            skillContainer = new SkillContainer(this, db.QueryDbase("skillprofile"));
            stuffContainer = new StuffContainer(this, db.QueryDbase("stuffprofile"));

            shop0 = new ShopContainer0(this, db.QueryDbase("shop0"));
            shop1 = new ShopContainer1(this, db.QueryDbase("shop1"));
            shop2 = new ShopContainer2(this, db.QueryDbase("shop2"));

            growprofile = new GrowProfile(this, db.QueryDbase(KEY_FIELD_GROWP));
            notice = new NoticeContainer(this, db.QueryDbase("notice"));
            statprofile = new StatisticProfile(this, db.QueryDbase(KEY_FIELD_STATP));
        }

        public const string KEY_FIELD_GROWP = "growprofile";
        public const string KEY_FIELD_STATP = "statprofile";
        public static Action<PlayerData> OnAfterInit;
        private PlayerProfile profile;

        private HeroContainer heroContainer;

        private SkillContainer skillContainer;

        private StuffContainer stuffContainer;

        private GrowProfile growprofile;

        private ShopContainer0 shop0;

        private ShopContainer1 shop1;

        private ShopContainer2 shop2;

        private NoticeContainer notice;

        private StatisticProfile statprofile;

        /// <summary>
        /// The player's identifier is the domain key passed to the constructor.
        /// </summary>
        public string Guid => DomainKey;
        public PlayerProfile Profile => profile;

        public HeroContainer HeroMgr
        {
            get
            {
                return heroContainer;
            }
        }
        public SkillContainer SkillMgr
        {
            get
            {
                return skillContainer;
            }
        }

        public StuffContainer StuffMgr
        {
            get
            {
                return stuffContainer;
            }
        }
        
        public GrowProfile GrowProfile
        {
            get { return growprofile; }
        }

        public ShopContainer0 Shop0
        {
            get { return shop0; }
        }
        public ShopContainer1 Shop1
        {
            get { return shop1; }
        }
        public ShopContainer2 Shop2
        {
            get { return shop2; }
        }
        
        /// <summary>
        /// 通知模块
        /// </summary>
        public NoticeContainer Notice
        {
            get { return notice; }
        }

        public StatisticProfile StatisticProfile
        {
            get { return statprofile; }
        }

        /// <summary>
        /// Base initialization runs first, then each member in the order the constructor built
        /// them.
        /// </summary>
        public override void Init()
        {
            base.Init();
            profile.Init();
            heroContainer.Init();
            skillContainer.Init();
            stuffContainer.Init();
            shop0.Init();
            shop1.Init();
            shop2.Init();
            growprofile.Init();
            notice.Init();
            statprofile.Init();
        }

        /// <summary>
        /// Each member is disposed and its field cleared, so every accessor above returns null
        /// afterwards.
        /// </summary>
        public override void Dispose()
        {

            profile.Dispose();
            profile = null;
            heroContainer.Dispose();
            heroContainer = null;
            skillContainer.Dispose();
            skillContainer = null;
            stuffContainer.Dispose();
            stuffContainer = null;

            shop0.Dispose();
            shop0 = null;
            shop1.Dispose();
            shop1 = null;
            shop2.Dispose();
            shop2 = null;

            growprofile.Dispose();
            growprofile = null;

            notice.Dispose();
            notice = null;
            statprofile.Dispose();
            statprofile = null;
        }

        /// <summary>
        /// Expects db to carry rKey, naming the target member, and rInfo, holding its payload. An
        /// rKey with no matching case is ignored. The rKey values line up with the RefreshKey of
        /// the member types, for example skillP for SkillContainer and staticP for
        /// StatisticProfile.
        /// </summary>
        public override void Refresh(Dbase db)
        {
            Dbase info = db.QueryDbase("rInfo");
            switch (db.QueryString("rKey"))
            {
                case "playerP":
                    profile.Refresh(info);
                    break;
                case "heroP":
                    heroContainer.Refresh(info);
                    break;
                case "skillP":
                    skillContainer.Refresh(info);
                    break;
                case "stuffP":
                    stuffContainer.Refresh(info);
                    break;
                case "shop0":
                    // An rC of 1 wipes shop0 before the payload is applied, so the refresh
                    // replaces its contents. Without rC, or with any other value, the payload is
                    // merged into what is already there.
                    if (db.ContainsKey("rC") && db.QueryInt("rC") == 1)
                    {
                        shop0.Clear();
                    }

                    shop0.Refresh(info);
                    break;
                case "shop1":
                    // Same replace-or-merge switch as shop0.
                    if (db.ContainsKey("rC") && db.QueryInt("rC") == 1)
                    {
                        shop1.Clear();
                    }

                    shop1.Refresh(info);
                    break;
                case "shop2":
                    // shop2 has no clear flag and is always refreshed in place.
                    shop2.Refresh(info);
                    break;

                case "growP":
                    growprofile.Refresh(info);
                    break;
                case "notice":
                    notice.Refresh(info);
                    break;
                case "staticP":
                    statprofile.Refresh(info);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Keys mirror the constructor, so the result can be passed back in as db.
        /// </summary>
        public override Dbase ExportToDbase()
        {
            return new Dbase()
                {
                    { "profile", profile.GetReadOnlyDbase() },
                    { "heroprofile", heroContainer.GetReadOnlyDbase() },
                    { "skillprofile", skillContainer.GetReadOnlyDbase() },
                    { "stuffprofile", stuffContainer.GetReadOnlyDbase() },

                    { "shop0", shop0.GetReadOnlyDbase() },
                    { "shop1", shop1.GetReadOnlyDbase() },
                    { "shop2", shop2.GetReadOnlyDbase() },

                    { KEY_FIELD_GROWP, growprofile.GetReadOnlyDbase() },
                    { "notice", notice.GetReadOnlyDbase() },
                    { KEY_FIELD_STATP, statprofile.GetReadOnlyDbase() }
                };
        }

        /// <summary>
        /// 获取刷新数据
        /// </summary>
        public Dbase[] ExportToRefreshDb()
        {
            // Holds one entry per member in a fixed order: profile, heroes, skills, stuff, the
            // three shops, grow, notice, statistics.
            List<Dbase> retItems = new List<Dbase>();
            retItems.Add(profile.GetRefreshDb());
            retItems.Add(heroContainer.GetRefreshDb());
            retItems.Add(skillContainer.GetRefreshDb());
            retItems.Add(stuffContainer.GetRefreshDb());
            
            retItems.Add(shop0.GetRefreshDb());
            retItems.Add(shop1.GetRefreshDb());
            retItems.Add(shop2.GetRefreshDb());

            retItems.Add(growprofile.GetRefreshDb());
            retItems.Add(notice.GetRefreshDb());
            retItems.Add(statprofile.GetRefreshDb());

            return retItems.ToArray();
        }

        /// <summary>
        /// 获取商店容器
        /// </summary>
        public Container GetShop(int type)
        {
            // Only types 0, 1 and 2 map to a shop. Any other value gives null, so callers must
            // check the result.
            switch (type)
            {
                case 0:
                    return shop0;
                case 1:
                    return shop1;
                case 2:
                    return shop2;
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Trims private skills once the skill container holds more than 900 entries. A private
        /// skill is kept only if its Index equals the S1 of some hero that is not a role. Every
        /// other private skill is removed, and non-private skills are never touched. For example,
        /// with 950 skills and non-role heroes whose S1 values are a and b, a private skill indexed
        /// c is removed while private skills a and b stay.
        /// </summary>
        public void AdjustData()
        {
            int i = 0;
            if (skillContainer.Count > 900)
            {
                var fatherList = new List<string>();
                var delList = new List<string>();

                foreach (Hero hero in heroContainer.Values)
                {
                    if (hero.IsRole)
                    {
                        continue;
                    }
                    fatherList.Add(hero.S1);
                }
                foreach (Skill skill in skillContainer.Values)
                {
                    if (skill.priv && !fatherList.Contains(skill.Index))
                    {
                        delList.Add(skill.Index);
                    }
                }
                // Skills are collected first and removed in a separate pass, so the container is
                // not changed while its Values are being enumerated.
                for (i = 0; i < delList.Count; i++)
                {
                    skillContainer.Remove(delList[i]);
                }
            }
        }

    }
}
