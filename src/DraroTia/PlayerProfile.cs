using Swift.Lib;
using Swift;
using System;
using System.Collections.Generic;
using Game.Config;

namespace DraroTia{
	public class PlayerProfile : IProfile{
		public Dbase ClientInfo;
		public int FirstLogin = 2;
		public PlayerProfile(DataDomain dataDomain,Dbase db = null):base(dataDomain,db){
		}
		public override string RefreshKey{
			get { return "playerP";}
		}
		public override void Init(){
			base.Init();
		}

		public int num{
			get { return Get<int>("nm"); }
			set { Set<int>("nm",value); }
		}
		public long RegisterTime{
			get { return Get<long>("rt");}
			set { Set<long>("rt",value); }
		}
		public int Version{
			get { return Get<int>("version"); }
			set { Set<int>("version",value); }
		}
		public int LastOnlineTime{
			get { return Get<int>("lont");}
			set { Set<int>("lont",value);}
		}
		public int LastOfflineTime{
			get { return Get<int>("lofft");}
			set { Set<int>("lofft",value); }
		}
		public int TotalLoginTimes{
			get { return Get<int>("ttlt");}
			set { Set<int>("ttlt",value);}
		}
		public string Id{
			get { return Get<string>("id"); }
			set { Set<string>("id",value); }
		}
		public string device{
			get { return Get<string>("dvc"); }
			set { Set<string>("dvc",value); }
		}
		public string Name{
			get { return Get<string>("name"); }
			set { Set<string>("name",value); }
		}
		/// <summary>
		/// 0 不能抽卡 1免费抽卡 2付费抽卡
		/// </summary>
		public int LotteryType{
			get { return Get<int>("lott");}
			set { Set<int>("lott",value); }
		}
		public int LotteryComTimes{
			get { return Get<int>("lotct");}
			set { Set<int>("lotct",value); }
		}
		public int LotteryProTimes{
			get { return Get<int>("lotpt");}
			set { Set<int>("lotpt",value); }
		}
		public int LotteryUseTimes{
			get { return Get<int>("lotut");}
			set { Set<int>("lotut",value); }
		}
		public int LotteryFreeBonus{
			get { return Get<int>("lotfb");}
			set { Set<int>("lotfb",value); }
		}
		public long LotterySwitchTime{
			get { return Get<long>("lotst");}
			set { Set<long>("lotst",value); }
		}

		public Dbase Wallow{
			get { return Get<Dbase>("wlw");}
			set { Set<Dbase>("wlw",value); }
		}

		/// <summary>
		/// Chapter Id
		/// </summary>
		public int Chapter{
			get{ return Get<int>("cpt"); }
			set { Set<int>("cpt",value); }
		}

		/// <summary>
		/// Sections Passed Info
		/// </summary>
		public Dbase Sections{
			get { return Get<Dbase>("sts");}
			set { Set<Dbase>("sts",value); }
		}

		/// <summary>
		/// Cells Passed Info
		/// </summary>
		public Dbase Cells{
			get { return Get<Dbase>("cls");}
			set { Set<Dbase>("cls",value); }
		}

		/// <summary>
		/// 已通关的格子数
		/// </summary>
		public int PassedCells{
			get{
				int n = 0;
				foreach(var pair in Cells){
					if(System.Convert.ToInt32(pair.Value) == GridCellState.Completed) n++;
				}
				return n;
			}
		}

		/// <summary>
		/// 目标经验
		/// </summary>
		public int TargetExp{
			get { return Get<int>("texp"); }
		}

		/// <summary>
		/// current max open stage of main scene
		/// </summary>
		public int MainStage{
			get { return Get<int>("mstage");}
			set { Set<int>("mstage",value); }
		}

		/// <summary>
		/// current max open stage of tower scene
		/// </summary>
		public int TowerStage{
			get { return Get<int>("tstage");}
			set { Set<int>("tstage",value); }
		}
		public int Gem{
			get { return Get<int>("gem"); }
			set { Set<int>("gem",value); }
		}
		public int Money{
			get { return Get<int>("money"); }
			set { Set<int>("money",value); }
		}
		public int DisbandCoin{
			get { return Get<int>("dCoin"); }
			set { Set<int>("dCoin",value); }
		}
		public long AFKLastGetTime{
			get { return Get<long>("afklgt");}
			set { Set<long>("afklgt",value); }
		}
		/// <summary>
		/// 每天凌晨刷新
		/// </summary>
		public long LastDailyRefreshTime{
			get { return Get<long>("ldrt");}
			set { Set<long>("ldrt",value); }
		}
		/// <summary>
		/// 每天早上刷新时间
		/// </summary>
		public long LastMorningRefreshTime{
			get { return Get<long>("lmrt");}
			set { Set<long>("lmrt",value); }
		}
		/// <summary>
		/// 每月凌晨刷新
		/// </summary>
		public long LastMonthRefreshTime{
			get { return Get<long>("lmonrt");}
			set { Set<long>("lmonrt",value); }
		}
		public long LastMoneyShopRefreshTime{
			get { return Get<long>("lmsrft");}
			set { Set<long>("lmsrft",value); }
		}
		public long[] AFKLootCds{
			get { return GetArray<long>("afkcds"); }
			set { Set<long[]>("afkcds",value); }
		}

		public int Sign{
			get { return Get<int>("sign"); }
			set { Set<int>("sign",value); }
		}

		public int[] TaskList{
			get { return Get<int[]>("task"); }
			set { Set<int[]>("task",value); }
		}

		public bool DoneResearch{
			get { return Get<bool>("dr"); }
			set { Set<bool>("dr",value); }
		}

		/// <summary>
		/// 当前资质
		/// </summary>
		public int Phase{
			get { return Get<int>("phase"); }
			set { Set<int>("phase",value); }
		}
		/// <summary>
		/// 剩余岁数
		/// </summary>
		public int Age{
			get { return Get<int>("age"); }
			set { Set<int>("age",value); }
		}
		public int AgeCycle{
			get { return Get<int>("agecyc");}
			set { Set<int>("agecyc",value); }
		}
		public long LastAgeRefreshTime{
			get { return Get<long>("lart");}
			set { Set<long>("lart",value); }
		}

		/// <summary>
		/// 玩家轻功资质
		/// </summary>
		public int QiXueZiZhi{
			get { return Get<int>("qxzz");}
			set { Set<int>("qxzz",value); }
		}
		/// <summary>
		/// 玩家攻击资质
		/// </summary>
		public int GongJiZiZhi{
			get { return Get<int>("gjzz");}
			set { Set<int>("gjzz",value); }
		}
		/// <summary>
		/// 玩家防御资质
		/// </summary>
		public int FangYuZiZhi{
			get { return Get<int>("fyzz");}
			set { Set<int>("fyzz",value); }
		}
		/// <summary>
		/// 玩家兵器资质
		/// </summary>
		public int BingQiZiZhi{
			get { return Get<int>("bqzz");}
			set { Set<int>("bqzz",value); }
		}
		/// <summary>
		/// 玩家外功资质
		/// </summary>
		public int WaiGongZiZhi{
			get { return Get<int>("wgzz");}
			set { Set<int>("wgzz",value); }
		}
		/// <summary>
		/// 玩家内功资质
		/// </summary>
		public int NeiGongZiZhi{
			get { return Get<int>("ngzz");}
			set { Set<int>("ngzz",value); }
		}

		/// <summary>
		/// 玩家轻功值
		/// </summary>
		public int QiXue{
			get { return Get<int>("qx");}
			set { Set<int>("qx",value); }
		}
		/// <summary>
		/// 玩家攻击值
		/// </summary>
		public int GongJi{
			get { return Get<int>("gj");}
			set { Set<int>("gj",value); }
		}
		/// <summary>
		/// 玩家防御值
		/// </summary>
		public int FangYu{
			get { return Get<int>("fy");}
			set { Set<int>("fy",value); }
		}
		/// <summary>
		/// 玩家兵器值
		/// </summary>
		public int BingQi{
			get { return Get<int>("bq");}
			set { Set<int>("bq",value); }
		}
		/// <summary>
		/// 玩家外功值（从外功资质属性转化而来）
		/// </summary>
		public int WaiGong{
			get { return Get<int>("wg");}
			set { Set<int>("wg",value); }
		}
		/// <summary>
		/// 玩家内功值（从内功资质属性转化而来）
		/// </summary>
		public int NeiGong{
			get { return Get<int>("ng");}
			set { Set<int>("ng",value); }
		}

		/// <summary>
		/// 玩家先手值
		/// </summary>
		public int AttackFirst{
			get { return Get<int>("af");}
			set { Set<int>("af",value); }
		}
		/// <summary>
		/// 玩家兵器破防值
		/// </summary>
		public int BQProtect{
			get { return Get<int>("bqp");}
			set { Set<int>("bqp",value); }
		}
		/// <summary>
		/// 玩家外功破防值
		/// </summary>
		public int WGProtect{
			get { return Get<int>("wgp");}
			set { Set<int>("wgp",value); }
		}
		/// <summary>
		/// 玩家内功破防值
		/// </summary>
		public int NGProtect{
			get { return Get<int>("ngp");}
			set { Set<int>("ngp",value); }
		}
		/// <summary>
		/// 玩家命中值
		/// </summary>
		public int Hit{
			get { return Get<int>("hit");}
			set { Set<int>("hit",value); }
		}
		/// <summary>
		/// 玩家闪避值
		/// </summary>
		public int Dodge{
			get { return Get<int>("dodge");}
			set { Set<int>("dodge",value); }
		}
		/// <summary>
		/// 玩家格挡值
		/// </summary>
		public int Block{
			get { return Get<int>("block");}
			set { Set<int>("block",value); }
		}
		/// <summary>
		/// 玩家暴击值
		/// </summary>
		public int Critical{
			get { return Get<int>("ctc");}
			set { Set<int>("ctc",value); }
		}
		/// <summary>
		/// 玩家弱点值
		/// </summary>
		public int CriticalProtect{
			get { return Get<int>("ctcp");}
			set { Set<int>("ctcp",value); }
		}

		/// <summary>
		/// 玩家战力指数
		/// </summary>
		public int ForceScore{
			get { return Get<int>("score");}
			set { Set<int>("score",value); }
		}

		/// <summary>
		/// 当前使用的内力
		/// </summary>
		public int NeiliID{
			get { return Get<int>("neili");}
			set { Set<int>("neili",value); }
		}

		/// <summary>
		/// 玩家内力值
		/// </summary>
		public int NeiliVal{
			get { return Get<int>("nlval");}
			set { Set<int>("nlval",value); }
		}
		/// <summary>
		/// 玩家内力值
		/// </summary>
		public int NeiliExp{
			get { return Get<int>("nlexp"); }
			set { Set<int>("nlexp",value); }
		}

		/// <summary>
		/// 玩家调息次数附加
		/// </summary>
		public int TiaoxiTimesAdd{
			get { return Get<int>("txta");}
			set { Set<int>("txta",value); }
		}
		/// <summary>
		/// 玩家每日可调息次数
		/// </summary>
		public int TiaoxiTimes{
			get { return Get<int>("txtimes");}
			set { Set<int>("txtimes",value); }
		}

		/// <summary>
		/// 玩家调息效果附加
		/// </summary>
		public int TiaoXiEffectAdd{
			get { return Get<int>("txea"); }
			set { Set<int>("txea",value); }
		}

		/// <summary>
		/// 玩家丹药次数附加
		/// </summary>
		public int DrugTimesAdd{
			get { return Get<int>("fyta");}
			set { Set<int>("fyta",value); }
		}
		/// <summary>
		/// 玩家每日丹药次数
		/// </summary>
		public int DrugTimes{
			get { return Get<int>("fytimes");}
			set { Set<int>("fytimes",value); }
		}

		/// <summary>
		/// 玩家丹药效果附加
		/// </summary>
		public int DrugEffectAdd{
			get { return Get<int>("fyea"); }
			set { Set<int>("fyea",value); }
		}

		public long LastNeiliTime{
			get { return Get<long>("lnlt"); }
			set { Set<long>("lnlt",value); }
		}

		/// <summary>
		/// 内力修炼速度附加
		/// </summary>
		public int NeiliSpeedAdd{
			get { return Get<int>("nlsa"); }
			set { Set<int>("nlsa",value); }
		}

		/// <summary>
		/// 玩家学过的课程列表 id=>类型
		/// </summary>
		public Dbase CourseList{
			get { return Get<Dbase>("course");}
			set { Set<Dbase>("course",value); }
		}

		/// <summary>
		/// 玩家体力上限附加
		/// </summary>
		public int FatigueLimitAdd{
			get { return Get<int>("fglmta");}
			set { Set<int>("fglmta",value); }
		}
		/// <summary>
		/// 玩家当前体力
		/// </summary>
		public int Fatigue{
			get { return Get<int>("fatigue");}
			set { Set<int>("fatigue",value); }
		}

		/// <summary>
		/// 玩家体力恢复附加
		/// </summary>
		public int FatigueRecoverAdd{
			get { return Get<int>("fra"); }
			set { Set<int>("fra",value); }
		}
		/// <summary>
		/// 玩家体力上次恢复时间
		/// </summary>
		public long LastFatigueRecoverTime{
			get { return Get<long>("lfrt"); }
			set { Set<long>("lfrt",value); }
		}

		/// <summary>
		/// 玩家技能值附加
		/// </summary>
		public int SkillExpAdd{
			get { return Get<int>("sea"); }
			set { Set<int>("sea",value); }
		}

		#region Change Res value
		public void AddGem(int differ){
			if(differ <= 0)
				return;
			Gem += differ;
			if(Gem < 0)
				Gem= int.MaxValue;
		}
		public void SubGem(int differ){
			if(differ <= 0)
				return;
			Gem -= differ;
			if(Gem < 0)
				Gem= 0;
		}

		public void AddFriendShip(int differ)
		{
		}
		public void SubFriendShip(int differ)
		{
		}

		public void AddMoney(int differ){
			if(differ <= 0)
				return;
			Money += differ;
			if(Money < 0)
				Money= int.MaxValue;
		}
		public void SubMoney(int differ){
			if(differ <= 0)
				return;
			Money -= differ;
			if(Money < 0)
				Money= 0;
		}

		public void AddPrestige(int differ) {}
		public void SubPrestige(int differ) {}

		public void AddSectExp(int differ) {}
		public void SubSectExp(int differ) {}

		public void AddHeroExp(int differ) {}
		public void SubHeroExp(int differ) {}

		public void AddSoul(int differ) {}
		public void SubSoul(int differ) {}

		public void AddDisbandCoin(int differ){
			if(differ <= 0)
				return;
			DisbandCoin += differ;
			if(DisbandCoin < 0)
				DisbandCoin= int.MaxValue;
		}
		public void SubDisbandCoin(int differ){
			if(differ <= 0)
				return;
			DisbandCoin -= differ;
			if(DisbandCoin < 0)
				DisbandCoin= 0;
		}


		public void AddGuildCoin(int differ) {}
		public void SubGuildCoin(int differ) {}

		public void AddPuzzleCoin(int differ) {}
		public void SubPuzzleCoin(int differ) {}

		public void AddPvpCoin(int differ) {}
		public void SubPvpCoin(int differ) {}
		#endregion

		public void SetDoneResearch(bool done) {
			DoneResearch = done;
		}

		/// <summary>
		/// Set Task status
		/// </summary>
		/// <param name="tidList">Tid.</param>
		/// <param name="state">State.</param>
		public void SetTaskState(List<int> tidList,int state) {
			if(tidList == null || tidList.Count == 0)
				return;
			int tid = 0;
			for(int i=0; i < tidList.Count; i++){
				tid = tidList[i];
				if(tid < TaskList.Length){
					TaskList.SetValue(state,tid);
				}
			}

		}

		public bool HasTask(int taskid)
		{
			return taskid < TaskList.Length;
		}

		public int GetTaskState(int taskid)
		{
			if(HasTask(taskid))
				return TaskList[taskid];
			return -1;
		}

		public bool HasUnReceivedTask() {
			for(int i=0; i < TaskList.Length; i++) {
				if(TaskList[i] == 1)
					return true;
			}
			return false;
		}

		/// <summary>
		/// 增加/减少 剩余寿命
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeAge(int differ){
			Age = Math.Max(Age+differ,0);
		}
		/// <summary>
		/// 增加/减少 玩家轻功资质值
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeQiXueZiZhi(int differ){
			QiXueZiZhi = Math.Max(QiXueZiZhi+differ,0);
		}
		/// <summary>
		/// 增加/减少 玩家攻击资质值
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeGongJiZiZhi(int differ){
			GongJiZiZhi = Math.Max(GongJiZiZhi+differ,0);	
		}
		/// <summary>
		/// 增加/减少 玩家防御资质值
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeFangYuZiZhi(int differ){
			FangYuZiZhi = Math.Max(FangYuZiZhi+differ,0);	
		}
		/// <summary>
		/// 增加/减少 玩家兵器资质值
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeBingQiZiZhi(int differ){
			BingQiZiZhi = Math.Max(BingQiZiZhi+differ,0);	
		}
		/// <summary>
		/// 增加/减少 玩家外功资质值
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeWaiGongZiZhi(int differ){
			WaiGongZiZhi = Math.Max(WaiGongZiZhi+differ,0);	
		}
		/// <summary>
		/// 增加/减少 玩家内功资质值
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeNeiGongZiZhi(int differ){
			NeiGongZiZhi = Math.Max(NeiGongZiZhi+differ,0);
		}

		/// <summary>
		/// 增加/减少 玩家轻功
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeQiXue(int differ){
			QiXue = Math.Max(QiXue+differ,0);	
		}
		/// <summary>
		/// 增加/减少 玩家攻击
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeGongJi(int differ){
			GongJi = Math.Max(GongJi+differ,0);	
		}
		/// <summary>
		/// 增加/减少 玩家防御
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeFangYu(int differ){
			FangYu = Math.Max(FangYu+differ,0);	
		}
		/// <summary>
		/// 增加/减少 玩家兵器
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeBingQi(int differ){
			BingQi = Math.Max(BingQi+differ,0);			
		}
		/// <summary>
		/// 增加/减少 玩家外功
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeWaiGong(int differ){
			WaiGong = Math.Max(WaiGong+differ,0);	
		}
		/// <summary>
		/// 增加/减少 玩家内功
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeNeiGong(int differ){
			NeiGong = Math.Max(NeiGong+differ,0);	
		}

		/// <summary>
		/// 增加/减少 玩家先手
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeAttackFirst(int differ){
			AttackFirst = Math.Max(AttackFirst+differ,0);	
		}
		/// <summary>
		/// 增加/减少 玩家兵器破防
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeBQProtect(int differ){
			BQProtect = Math.Max(BQProtect+differ,0);	
		}
		/// <summary>
		/// 增加/减少 玩家外功破防
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeWGProtect(int differ){
			WGProtect = Math.Max(WGProtect+differ,0);	
		}
		/// <summary>
		/// 增加/减少 玩家内功破防
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeNGProtect(int differ){
			NGProtect = Math.Max(NGProtect+differ,0);	
		}
		/// <summary>
		/// 增加/减少 玩家命中
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeHit(int differ){
			Hit = Math.Max(Hit+differ,0);	
		}
		/// <summary>
		/// 增加/减少 玩家闪避
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeDodge(int differ){
			Dodge = Math.Max(Dodge+differ,0);	
		}
		/// <summary>
		/// 增加/减少 玩家格挡
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeBlock(int differ){
			Block = Math.Max(Block+differ,0);	
		}
		/// <summary>
		/// 增加/减少 玩家暴击
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeCritical(int differ){
			Critical = Math.Max(Critical+differ,0);	
		}
		/// <summary>
		/// 增加/减少 玩家弱点
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeCriticalProtect(int differ){
			CriticalProtect = Math.Max(CriticalProtect+differ,0);	
		}

		/// <summary>
		/// 玩家课程列表 0未修习 1修习 
		/// 经脉课程 cid(经脉id(1~60) + 节点序号(1~6))
		/// </summary>
		/// <param name="cid">Cid.</param>
		public int GetCourseState(int cid) {
			if(CourseList.ContainsKey(cid.ToString()))
				return CourseList.QueryInt(cid.ToString());
			return 0;
		}

		public void LearnCourse(int cid,bool sync = true) {
			if(!CourseList.ContainsKey(cid.ToString()))
				CourseList.Add(cid.ToString(),1);
			else 
				CourseList.SetInt(cid.ToString(),1);
		}

		public void LearnCourse(List<int> cidList) {
			if(cidList == null || cidList.Count == 0)
				return;
			int cid = 0;
			for(int i=0; i < cidList.Count; i++){
				cid = cidList[i];
				if(!CourseList.ContainsKey(cid.ToString()))
					CourseList.Add(cid.ToString(),1);
				else 
					CourseList.SetInt(cid.ToString(),1);
			}
		}

		/// <summary>
		/// 放弃一个技能
		/// </summary>
		/// <param name="gid">Gid.</param>
		public void AbandonCourse(int gid)
		{
			List<string> delkeys = new List<string>();
			CourseInfo info;
			foreach(string key in CourseList.Keys){
				info = ConfigMgr.Instance.GetCourseInfo(int.Parse(key));
				if(info != null && info.group == gid){
					delkeys.Add(key);
				}
			}
			if(delkeys.Count > 0) {
				for(int i = 0; i < delkeys.Count ; i++){
					CourseList.Remove(delkeys[i]);
				}
			}
		}

		/// <summary>
		/// 增加/减少 丹药次数
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeDrugTimes(int differ){
			DrugTimes = Math.Max(DrugTimes+differ,0);
		}
		/// <summary>
		/// 增加/减少 调息次数
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeTiaoXiTimes(int differ){
			TiaoxiTimes= Math.Max(TiaoxiTimes+differ,0);
		}

		/// <summary>
		/// 增加/减少 内力值
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeNeiliExp(int differ){
			NeiliExp = Math.Max(NeiliExp+differ,0);
		}
		/// <summary>
		/// 增加/减少 内力能量值
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeNeiliVal(int differ){
			NeiliVal = Math.Max(NeiliVal+differ,0);
		}

		public int GetNeiliVal(){
			int neiliid = GetOwner<PlayerData>().Profile.NeiliID;
			return NeiliVal + ConfigHelper.GetTotalNeiliExp(neiliid)+NeiliExp;
		}

		/// <summary>
		/// 增加/减少 可修习内力ID
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeNeili(int differ){
			NeiliID = Math.Max(NeiliID+differ,0);
		}

		/// <summary>
		/// 增加/减少 调息次数附加
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeTiaoxiTimesAdd(int differ){
			TiaoxiTimesAdd = Math.Max(TiaoxiTimesAdd+differ,0);
			ChangeTiaoXiTimes(differ);
		}
		/// <summary>
		/// 增加/减少 调息效果附加
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeTiaoXiEffectAdd(int differ){
			TiaoXiEffectAdd = Math.Max(TiaoXiEffectAdd+differ,0);
		}

		/// <summary>
		/// 增加/减少 丹药次数附加
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeDrugTimesAdd(int differ){
			DrugTimesAdd= Math.Max(DrugTimesAdd+differ,0);
			ChangeDrugTimes(differ);
		}
		/// <summary>
		/// 增加/减少 丹药效果附加
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeDrugEffectAdd(int differ){
			DrugEffectAdd = Math.Max(DrugEffectAdd+differ,0);
		}
		/// <summary>
		/// 增加/减少 内力修炼速度附加
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeNeiliSpeedAdd(int differ){
			NeiliSpeedAdd = Math.Max(NeiliSpeedAdd+differ,0);
		}


		/// <summary>
		/// 增加/减少 玩家体力值
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeFatigue(int differ){
			Fatigue = Math.Max(Fatigue+differ,0);
		}
		/// <summary>
		/// 增加/减少 玩家体力上限附加
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeFatigueLimitAdd(int differ){
			FatigueLimitAdd = Math.Max(FatigueLimitAdd+differ,0);
		}
		/// <summary>
		/// 增加/减少 玩家体力恢复附加
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeFatigueRecoverAdd(int differ){
			 FatigueRecoverAdd= Math.Max(FatigueRecoverAdd+differ,0);
		}
		/// <summary>
		/// 增加/减少 玩家的战力指数
		/// </summary>
		public void ChangeForceScore() {
			ForceScore = DraroTia.Business.bnCommonHelper.ForceScoreCalc(GetOwner<PlayerData>());
		}

		/// <summary>
		/// 更新商店刷新时间
		/// </summary>
		/// <param name="time">Time.</param>
		public void ChangeShopRefreshTime(long time){
			LastMoneyShopRefreshTime = time;
		}
		/// <summary>
		/// 增加/减少 技能熟练度附加
		/// </summary>
		/// <param name="differ">Differ.</param>
		public void ChangeSkillExpAdd(int differ){
			SkillExpAdd = Math.Max(SkillExpAdd+differ,0);
		}

		public void ChangeChapter(int id){
			Chapter = id;
		}

		public void ChangeSection(int id,int state){
			Sections.Set(id.ToString(),state);
			Sections = Sections;
		}

		public void ChangeCells(int cellid,int state){
			Cells.Set(cellid.ToString(),state);
			Cells = Cells;
		}

		public void PassCell(int cellid){
			Cells.Remove(cellid.ToString());
			Cells = Cells;
		}

		public void ImportCells(List<MapGridInfo> lstcell, int state){
			for(int i=0; i < lstcell.Count; i++) {
				Cells.Add(lstcell[i].id.ToString(),state);
			}
			Cells = Cells;
		}
	}

}
