/*
 * Shows an upgrade screen for one piece of equipment and lets the player pick materials to raise
 * its enhancement level. SetData loads the item by token and ShowInfo redraws the whole screen:
 * stars, stat rows, experience bar, cost and the material list. Clicking a material or using quick
 * select changes lstSelected, and EnhancePreview recomputes the experience bar and cost from it.
 * The enhance button sends the selected tokens to the server, and on success the screen redraws
 * and pops a tip with the stat gains since the previous level.
 */
using UnityEngine;
using System.Text;
using System.Collections.Generic;
using UnityEngine.UI;
using Game.Config;
using DraroTia;
using Swift;
using Swift.Lib;
using Swift.Server;
using DraroTia.Business;

public class DlgEnhance : MonoBehaviour {
	/// <summary>
	/// 装备名
	/// </summary>
	private Text txtName;
	/// <summary>
	/// 当前星数
	/// </summary>
	private Transform tsNowStars;
	/// <summary>
	/// 下一级星数
	/// </summary>
	private Transform tsNextStars;
	/// <summary>
	/// 属性1
	/// </summary>
	private Transform tsProp1;
	/// <summary>
	/// 属性2
	/// </summary>
	private Transform tsProp2;
	/// <summary>
	/// 属性3
	/// </summary>
	private Transform tsProp3;
	/// <summary>
	/// 属性4
	/// </summary>
	private Transform tsProp4;
	/// <summary>
	/// 强化经验条
	/// </summary>
	private Slider sdExp;
	/// <summary>
	/// 当前强化等级
	/// </summary>
	private Text txtNowLevel;
	/// <summary>
	/// 下一级强化等级
	/// </summary>
	private Text txtNextlevel;
	/// <summary>
	/// 强化材料列表
	/// </summary>
	private Transform tsMatList;
	/// <summary>
	/// 强化材料预制
	/// </summary>
	private GameObject goMatItem;
	/// <summary>
	/// 银两文本
	/// </summary>
	private Text txtMoney;
	/// <summary>
	/// 物品图标
	/// </summary>
	private StuffItemCtrl icon;
	/// <summary>
	/// 强化进度
	/// </summary>
	private Text txtProgress;
	/// <summary>
	/// 强化按钮
	/// </summary>
	private Button btnEnhance;
	/// <summary>
	/// 快捷选择按钮
	/// </summary>
	private Button btnQuickSelect;
	/// <summary>
	/// 返回按钮
	/// </summary>
	private Button btnBack;

	private List<Transform> lstNowStar;
	private List<Transform> lstNextStar;
	/// <summary>
	/// The four stat rows in display order; SetProps fills them from the top, so the order of the
	/// Add calls in Awake is the order on screen.
	/// </summary>
	private List<Transform> lstProp;

	/// <summary>
	/// 待强化的物品
	/// </summary>
	private Stuff st;
	/// <summary>
	/// 强化限制（限级）
	/// </summary>
	private int levellimit;
	/// <summary>
	/// 强化等级限制【角色】
	/// </summary>
	private int respectlevel;

	/// <summary>
	/// Material controls currently chosen; ExpCalc and OnBtnEnhance read it, and ShowInfo empties
	/// it because the list is rebuilt afterwards.
	/// </summary>
	private List<StuffItemCtrl> lstSelected;

	/// <summary>
	/// Every material control built by SetMaterialList, in display order; quick select walks it
	/// from the start.
	/// </summary>
	private List<StuffItemCtrl> lstItems;

	/// <summary>
	/// Every control is looked up by key through UICtrlPair, so Awake must run before SetData,
	/// because ShowInfo writes to all of these fields.
	/// </summary>
	void Awake()
	{
		lstSelected = new List<StuffItemCtrl>();
		lstItems = new List<StuffItemCtrl>();
		UICtrlPair pair = GetComponent<UICtrlPair> ();
		txtName = pair.GetCtrlComponent<Text> ("name");
		tsNowStars = pair.GetCtrlComponent<Transform> ("nowstar");
		tsNextStars = pair.GetCtrlComponent<Transform> ("nextstar");
		tsProp1 = pair.GetCtrlComponent<Transform>("prop1");
		tsProp2 = pair.GetCtrlComponent<Transform>("prop2");
		tsProp3 = pair.GetCtrlComponent<Transform>("prop3");
		tsProp4 = pair.GetCtrlComponent<Transform>("prop4");
		sdExp = pair.GetCtrlComponent<Slider>("exp");
		txtNowLevel = pair.GetCtrlComponent<Text>("nowlevel");
		txtNextlevel = pair.GetCtrlComponent<Text>("nextlevel");
		tsMatList = pair.GetCtrlComponent<Transform>("matlist");
		goMatItem = pair.GetCtrl("matitem");
		txtMoney = pair.GetCtrlComponent<Text>("money");
		icon = pair.GetCtrlComponent<StuffItemCtrl>("icon");
		txtProgress = pair.GetCtrlComponent<Text>("progressTxt");
		btnEnhance = pair.GetCtrlComponent<Button>("btnenhance");
		btnQuickSelect = pair.GetCtrlComponent<Button>("btnquickselect");
		btnBack = pair.GetCtrlComponent<Button>("BackBtn");
		btnEnhance.onClick.AddListener(OnBtnEnhance);
		btnQuickSelect.onClick.AddListener(OnBtnQuickSelect);
		btnBack.onClick.AddListener(OnBtnBack);
		lstProp = new List<Transform>();
		lstProp.Add(tsProp1);
		lstProp.Add(tsProp2);
		lstProp.Add(tsProp3);
		lstProp.Add(tsProp4);
	}
	// Use this for initialization
	void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	
	}

	/// <summary>
	/// The queried item becomes st, which every later method reads, so this must be called before
	/// any button is used.
	/// </summary>
	public void SetData(string token)
	{
		st =(DraroTia.Stuff) PlayerMgr.Instance.Player.StuffMgr.Query (token);
		ShowInfo();
	}
	/// <summary>
	/// Level recorded at the end of each ShowInfo; after a successful enhance, ShowInfo(true)
	/// compares it with the new level, e.g. 3 before and 5 after gives gains between the ratios at
	/// 3 and 5.
	/// </summary>
	private int preLevel;
	private void ShowInfo(bool showPropTip=false)
	{
		lstSelected.Clear ();
		RankInfo info = ConfigMgr.Instance.GetRankInfo (st.stInfo.rank);
		txtName.text = string.Format("<color=#{0}>{1}</color>",info.color,st.stInfo.name);
		icon.SetData_Ins (st.Token, null, false,true,true);
		levellimit = ConfigHelper.GetEquipEnhanceLimit (st.stInfo.rank, st.stInfo.level_id);
		SetStars(st.Level,levellimit);
		// The last argument marks the item as capped, which hides the upgrade column in every stat
		// row.
		SetProps (st.stInfo.relation, st.Level, levellimit == st.Level);
		// Passing 0 added experience shows the item's own progress and the cost for no materials.
		SetEnhanceInfo (st.Exp, 0);
		SetMaterialList ();
		if(!RedPointHelper.Instance.CheckKnown("enhanceQ"))
		{
			RedPointHelper.Instance.ShowRedPoint(btnQuickSelect.transform);
		}
		if (showPropTip)
		{
			// Runs before preLevel is overwritten below, so the tip still sees the old level.
			ShowEnhancePropTip(st.stInfo.relation, preLevel, st.Level);
		}
		preLevel = st.Level;
	}
	/// <summary>
	/// 显示装备星级
	/// </summary>
	/// <param name="now"></param>
	/// <param name="total"></param>
	private void SetStars(int now, int total)
	{
		if (now < total)
		{
			tsNowStars.Find("num").GetComponent<Text>().text = now.ToString();
			tsNextStars.gameObject.SetActive(true);
			tsNextStars.Find("num").GetComponent<Text>().text = string.Format("{0}/{1}",now+1,total);
			tsNextStars.parent.Find("Arrow").gameObject.SetActive(true);
		}
		else
		{
			tsNowStars.Find("num").GetComponent<Text>().text = string.Format("{0}/{1}",now,total);
			tsNextStars.gameObject.SetActive(false);
			//隐藏箭头指示器
			tsNextStars.parent.Find("Arrow").gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// 当前属性显示
	/// </summary>
	/// <param name="epropid"></param>
	private void SetProps(int epropid, int star, bool full)
	{
		// Flat bonuses and percent bonuses are gathered separately, and only stats with a positive
		// value get an entry.
		List<KeyValuePair<string, int>> lstAdd = new List<KeyValuePair<string, int>>();
		List<KeyValuePair<string, int>> lstPercent = new List<KeyValuePair<string, int>>();
		EquipPropInfo info = ConfigMgr.Instance.GetEquipPropInfo(epropid);
		if (info.add_hp > 0)
		{
			lstAdd.Add(new KeyValuePair<string, int>(LanguageMgr.Instance.GetText("DLGENHANCE_167", "气血"), info.add_hp));
        }
		if (info.add_attack >0)
		{
			lstAdd.Add(new KeyValuePair<string, int>(LanguageMgr.Instance.GetText("DLGENHANCE_168", "攻击"), info.add_attack));
        }
		if (info.add_defend >0)
		{
			lstAdd.Add(new KeyValuePair<string, int>(LanguageMgr.Instance.GetText("DLGENHANCE_169", "防御"), info.add_defend));
        }
		if (info.add_agi >0)
		{
			lstAdd.Add(new KeyValuePair<string, int>(LanguageMgr.Instance.GetText("DLGENHANCE_170", "兵器"), info.add_agi));
        }
		if (info.add_str >0)
		{
			lstAdd.Add(new KeyValuePair<string, int>(LanguageMgr.Instance.GetText("DLGENHANCE_171", "外功"), info.add_str));
        }
		if (info.add_mag >0)
		{
			lstAdd.Add(new KeyValuePair<string, int>(LanguageMgr.Instance.GetText("DLGENHANCE_172", "内功"), info.add_mag));
        }
		
		if (info.add_hp_percent > 0)
		{
			lstPercent.Add(new KeyValuePair<string, int>(LanguageMgr.Instance.GetText("", "气血"), info.add_hp_percent));
		}
		if(info.add_attack_percent >0)
		{
			lstPercent.Add(new KeyValuePair<string, int>(LanguageMgr.Instance.GetText("", "攻击"), info.add_attack_percent));
		}
		if(info.add_defend_percent >0)
		{
			lstPercent.Add(new KeyValuePair<string, int>(LanguageMgr.Instance.GetText("", "防御"), info.add_defend_percent));
		}
		if(info.add_agi_percent >0)
		{
			lstPercent.Add(new KeyValuePair<string, int>(LanguageMgr.Instance.GetText("", "兵器"), info.add_agi_percent));
		}
		if(info.add_str_percent >0)
		{
			lstPercent.Add(new KeyValuePair<string, int>(LanguageMgr.Instance.GetText("", "外功"), info.add_str_percent));
		}
		if(info.add_mag_percent >0)
		{
			lstPercent.Add(new KeyValuePair<string, int>(LanguageMgr.Instance.GetText("", "内功"), info.add_mag_percent));
		}
		
		// Taken before the first loop empties lstAdd, so the second loop knows where flat rows
		// end.
		int addcount = lstAdd.Count;
		// Flat stats fill rows from the top and each row after them is hidden here; the second
		// loop then reuses those hidden rows.
		for (int i = 0; i < lstProp.Count; i++)
		{
			if (lstAdd.Count>0)
			{
				SetProp_Add(lstProp[i], lstAdd[0].Key, lstAdd[0].Value, star,full);
				lstAdd.RemoveAt(0);
				lstProp[i].gameObject.SetActive(true);
			}
			else
			{
				lstProp[i].gameObject.SetActive(false);
			}
		}
		// Percent stats continue in the rows after the flat ones, e.g. 2 flat and 1 percent fills
		// rows 0 to 2 and leaves row 3 hidden.
		for (int i = addcount; i < lstProp.Count; i++)
		{
			if (lstPercent.Count>0)
			{
				SetProp_Percent(lstProp[i], lstPercent[0].Key, lstPercent[0].Value, star, full);
				lstPercent.RemoveAt(0);
				lstProp[i].gameObject.SetActive(true);
			}
		}
	}

	/// <summary>
	/// Scales the base value by (100 + ratio) / 100 and rounds, e.g. val 200 with ratio 15 shows
	/// 230 now and with ratio 20 shows 240 as the upgrade.
	/// </summary>
	private void SetProp_Add(Transform ts, string title, int val,int star, bool full)
	{
		float cratio = ConfigHelper.GetEquipEnhanceRatio(st.id, star);
		float uratio = ConfigHelper.GetEquipEnhanceRatio(st.id, star + 1);
		ts.Find("Txt").GetComponent<Text>().text = title;
		ts.Find("Now").GetComponent<Text>().text = ((int)(System.Math.Round((1f * val* (100+cratio)/100)))).ToString();
		ts.Find("Upgrade").gameObject.SetActive(!full);
		ts.Find("Arrow").gameObject.SetActive(!full);
		if (!full)
		{
			ts.Find("Upgrade").GetComponent<Text>().text = ((int)(System.Math.Round((1f * val* (100+uratio)/100)))).ToString();
		}
	}

	/// <summary>
	/// Divides val by 100 before scaling and prints two decimals with a percent sign, e.g. val 250
	/// with ratio 20 gives 2.5 * 1.2, shown as "3.00%".
	/// </summary>
	private void SetProp_Percent(Transform ts, string title, int val, int star, bool full)
	{
		float cratio = ConfigHelper.GetEquipEnhanceRatio(st.id, star);
		float uratio = ConfigHelper.GetEquipEnhanceRatio(st.id, star + 1);
		ts.Find("Txt").GetComponent<Text>().text = title;
		ts.Find("Now").GetComponent<Text>().text = string.Format("{0:F2}%", 1f*val /100* (100 + cratio) / 100);
		ts.Find("Upgrade").gameObject.SetActive(!full);
		ts.Find("Arrow").gameObject.SetActive(!full);
		if (!full)
		{
			ts.Find("Upgrade").GetComponent<Text>().text = string.Format("{0:F2}%", 1f * val/100 * (100 + uratio) / 100);
		}
	}
	/// <summary>
	/// 检查新属性是否开启
	/// </summary>
	private void ShowEnhancePropTip(int epropid, int oldstars, int newstars)
	{
		if (newstars == oldstars)
		{
			return;
		}
		StringBuilder sb = new StringBuilder();
		float oldratio = ConfigHelper.GetEquipEnhanceRatio(st.id, oldstars);

		float nowratio = ConfigHelper.GetEquipEnhanceRatio(st.id, newstars);
		EquipPropInfo info = ConfigMgr.Instance.GetEquipPropInfo(epropid);

		float oldval = 0;
		float nowval = 0;
		int oldvali = 0;
		int nowvali = 0;
		float vald = 0;
		if (info.add_hp > 0)
		{
			// E.g. add_hp 200 with old ratio 10 and new ratio 20 gives 220 and 240, so the line
			// reads with a gain of 20.
			oldval = 1f * info.add_hp * (100 + oldratio) / 100;
			nowval = 1f * info.add_hp * (100 + nowratio) / 100;
			sb.AppendLine(string.Format(LanguageMgr.Instance.GetText("DLGENHANCE_209", "气血 + {0}"), (int)System.Math.Round(nowval - oldval)));
		}
		if (info.add_attack > 0)
		{
			oldval = 1f * info.add_attack * (100 + oldratio) / 100;
			nowval = 1f * info.add_attack * (100 + nowratio) / 100;
			sb.AppendLine(string.Format(LanguageMgr.Instance.GetText("DLGENHANCE_215", "攻击 + {0}"), (int)System.Math.Round(nowval - oldval)));
		}
		if (info.add_defend > 0)
		{
			oldval = 1f * info.add_defend * (100 + oldratio) / 100;
			nowval = 1f * info.add_defend * (100 + nowratio) / 100;

			sb.AppendLine(string.Format(LanguageMgr.Instance.GetText("DLGENHANCE_221", "防御 + {0}"), (int)System.Math.Round(nowval - oldval)));
		}
		if (info.add_agi > 0)
		{
			oldval = 1f * info.add_agi * (100 + oldratio) / 100;
			nowval = 1f * info.add_agi * (100 + nowratio) / 100;

			sb.AppendLine(string.Format(LanguageMgr.Instance.GetText("DLGENHANCE_227", "兵器 + {0}"), (int)System.Math.Round(nowval - oldval)));
		}
		if (info.add_str > 0)
		{
			oldval = 1f * info.add_str * (100 + oldratio) / 100;
			nowval = 1f * info.add_str * (100 + nowratio) / 100;

			sb.AppendLine(string.Format(LanguageMgr.Instance.GetText("DLGENHANCE_233", "外功 + {0}"), (int)System.Math.Round(nowval - oldval)));
		}
		if (info.add_mag > 0)
		{
			oldval = 1f * info.add_mag * (100 + oldratio) / 100;
			nowval = 1f * info.add_mag * (100 + nowratio) / 100;

			sb.AppendLine(string.Format(LanguageMgr.Instance.GetText("DLGENHANCE_239", "内功 + {0}"), (int)System.Math.Round(nowval - oldval)));
		}
		if (info.add_hp_percent > 0)
		{
			oldval = 1f * info.add_hp_percent / 100 * (100 + oldratio) / 100;
			nowval = 1f * info.add_hp_percent / 100 * (100 + nowratio) / 100;
			// Both values are rounded to thousandths before subtracting, e.g. 250 with ratios 10
			// and 20 gives 2.75 and 3.0, i.e. 2750 and 3000, shown as 0.25.
			oldvali = (int)System.Math.Round(oldval * 1000);
			nowvali = (int)System.Math.Round(nowval * 1000);
			vald = ((nowvali - oldvali) / 1000f);
			sb.AppendLine(string.Format(LanguageMgr.Instance.GetText("", "气血 + {0:F2}%"), vald));
		}
		if (info.add_attack_percent > 0)
		{
			oldval = 1f * info.add_attack_percent / 100 * (100 + oldratio) / 100;
			nowval = 1f * info.add_attack_percent / 100 * (100 + nowratio) / 100;
			oldvali = (int)System.Math.Round(oldval * 1000);
			nowvali = (int)System.Math.Round(nowval * 1000);
			vald = ((nowvali - oldvali) / 1000f);
			sb.AppendLine(string.Format(LanguageMgr.Instance.GetText("", "攻击 + {0:F2}%"), vald));
		}
		if (info.add_defend_percent > 0)
		{
			oldval = 1f * info.add_defend_percent / 100 * (100 + oldratio) / 100;
			nowval = 1f * info.add_defend_percent / 100 * (100 + nowratio) / 100;
			oldvali = (int)System.Math.Round(oldval * 1000);
			nowvali = (int)System.Math.Round(nowval * 1000);
			vald = ((nowvali - oldvali) / 1000f);
			sb.AppendLine(string.Format(LanguageMgr.Instance.GetText("", "防御 + {0:F2}%"), vald));
		}
		if (info.add_agi_percent > 0)
		{
			oldval = 1f * info.add_agi_percent / 100 * (100 + oldratio) / 100;
			nowval = 1f * info.add_agi_percent / 100 * (100 + nowratio) / 100;
			oldvali = (int)System.Math.Round(oldval * 1000);
			nowvali = (int)System.Math.Round(nowval * 1000);
			vald = ((nowvali - oldvali) / 1000f);
			sb.AppendLine(string.Format(LanguageMgr.Instance.GetText("", "兵器 + {0:F2}%"), vald));
		}
		if (info.add_str_percent > 0)
		{
			oldval = 1f * info.add_str_percent / 100 * (100 + oldratio) / 100;
			nowval = 1f * info.add_str_percent / 100 * (100 + nowratio) / 100;
			oldvali = (int)System.Math.Round(oldval * 1000);
			nowvali = (int)System.Math.Round(nowval * 1000);
			vald = ((nowvali - oldvali) / 1000f);
			sb.AppendLine(string.Format(LanguageMgr.Instance.GetText("", "外功 + {0:F2}%"), vald));
		}
		if (info.add_mag_percent >0)
		{
			oldval = 1f * info.add_mag_percent / 100 * (100 + oldratio) / 100;
			nowval = 1f * info.add_mag_percent / 100 * (100 + nowratio) / 100;
			oldvali = (int)System.Math.Round(oldval * 1000);
			nowvali = (int)System.Math.Round(nowval * 1000);
			vald = ((nowvali - oldvali) / 1000f);
			sb.AppendLine(string.Format(LanguageMgr.Instance.GetText("", "内功 + {0:F2}%"), vald));
		}
		// AppendLine leaves a newline after the last line, so it is cut off, and the tip only
		// appears when at least one stat produced a line.
		if (sb.Length > 0)
		{
			sb.Remove(sb.Length - System.Environment.NewLine.Length, System.Environment.NewLine.Length);
			SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(sb.ToString());
		}
	}

	/// <summary>
	/// 强化预览
	/// </summary>
	private void SetEnhanceInfo(int curexp, int exp_add)
	{
		// EquipLevelCalc turns total experience into a level and returns in expleft the experience
		// already gained inside that level.
		int enhance_exp = curexp + exp_add;
		int expleft = 0;
		int level = bnCommonHelper.EquipLevelCalc(st.stInfo.rank, st.stInfo.level_id, enhance_exp, out expleft);
		txtNowLevel.text = string.Format(LanguageMgr.Instance.GetText("DLGENHANCE_255", "强化等级：{0}"), level);
		int limit_level = ConfigHelper.GetEquipEnhanceLimit(st.stInfo.rank, st.stInfo.level_id);
		int nextlevel = 0;
		int needexpmax = 0;
		// At the cap the bar is forced full and shows the cap's requirement over itself, whatever
		// experience is left over.
		if (limit_level == level)
		{
			nextlevel = limit_level;
			needexpmax = ConfigHelper.GetEquipEnhanceExp(st.stInfo.rank, st.stInfo.level_id, nextlevel);
			sdExp.value = 1f;//100%
			txtProgress.text = string.Format("{0} / {1}",needexpmax,needexpmax);
			txtNextlevel.text = string.Format(LanguageMgr.Instance.GetText("DLGENHANCE_265", "强化等级：{0}(MAX)"), nextlevel);
		}
		else
		{
			nextlevel = level + 1;
			needexpmax = ConfigHelper.GetEquipEnhanceExp(st.stInfo.rank, st.stInfo.level_id, nextlevel);
			// E.g. expleft 30 and needexpmax 120 gives a bar value of 0.25 and the text "30 /
			// 120".
			sdExp.value = 1f * expleft / needexpmax;
			txtProgress.text = string.Format("{0} / {1}", expleft,needexpmax);
			txtNextlevel.text = string.Format(LanguageMgr.Instance.GetText("DLGENHANCE_273", "强化等级：{0}"), nextlevel);
		}
		// The cost depends only on the added experience, and the amount turns red when the
		// player's money is below it.
		int money = bnCommonHelper.CalcMoneyOnEnhance(exp_add);
		if (PlayerMgr.Instance.Player.Profile.Money < money)
		{
			txtMoney.text = string.Format("<color=red>{0}</color>/{1}",money,PlayerMgr.Instance.Player.Profile.Money);
        }
		else
		{
			txtMoney.text = string.Format("{0}/{1}",money,PlayerMgr.Instance.Player.Profile.Money);
		}
	}
	
	private void SetMaterialList()
	{
		// The stuffs fetched for 7 and 8 come first, sorted by rank, followed by the player's
		// equipment in Sort order.
		List<Stuff> lst = PlayerMgr.Instance.Player.StuffMgr.GetStuffs (new int[]{7,8}, true);
		lst.Sort((Stuff a, Stuff b) => {
			return a.stInfo.rank.CompareTo(b.stInfo.rank);
		});
		List<Stuff> lstloader = PlayerMgr.Instance.Player.StuffMgr.GetEquips(true);
		// Removed so the item being enhanced never shows up as its own material.
		if(lstloader.Contains(st))
		{
			lstloader.Remove(st);
		}
		lstloader.Sort (Sort);
	
		// The child objects and lstItems are cleared together so the controls and the list stay in
		// step.
		GameObjectUtil.ClearChildren (tsMatList);
		lstItems.Clear();
		for (int i = 0; i < lst.Count; i++)
		{
			AddListItem(lst[i]);
        }
		for (int i = 0; i < lstloader.Count; i++)
		{
			AddListItem(lstloader[i]);
        }
	}
	/// <summary>
	/// Orders by sort value, then rank, then id, all ascending.
	/// </summary>
	private int Sort(Stuff a, Stuff b)
	{
		int n = a.stInfo.sort.CompareTo(b.stInfo.sort);
		if (n == 0)
		{
			n = a.stInfo.rank.CompareTo(b.stInfo.rank);
		}
		if (n==0)
		{
			n = a.id.CompareTo(b.id);
		}
		return n;
	}
	/// <summary>
	/// The prefab is loaded under tsMatList, and only controls that carry a StuffItemCtrl are
	/// tracked and wired to OnItemClick; the parameter hides the field st inside this method.
	/// </summary>
	private void AddListItem(Stuff st)
	{
		GameObject go = DlgMgr.Instance.LoadDlg ("Ctrl/StuffItem", tsMatList);
		StuffItemCtrl item = go.GetComponent<StuffItemCtrl>();
		if (item != null)
		{
			item.SetData_Ins(st.Token, OnItemClick, true,true,true);
			lstItems.Add(item);
		}
	}
	/// <summary>
	/// Deselecting is always allowed, but selecting is refused at the cap; either change is
	/// followed by a fresh preview.
	/// </summary>
	private void OnItemClick(StuffItemCtrl ctrl)
	{
		//如果为选中状态，则取消
		if (ctrl.IsSelected)
		{
			lstSelected.Remove(ctrl);
			ctrl.SetSelect(false);
		}
		else
		{
			if (IsFullLevel())
			{
				SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("DLGENHANCE_339", "已强化至最高级"));
				return;
			}
			lstSelected.Add(ctrl);
			ctrl.SetSelect(true);
		}
		EnhancePreview();
	}
	
	private void EnhancePreview()
	{
		//已选择
		int expadd = ExpCalc();
		SetEnhanceInfo(st.Exp, expadd);
	}
	/// <summary>
	/// 计算待合成物的经验值
	/// </summary>
	/// <returns></returns>
	private int ExpCalc()
	{
		if (lstSelected.Count == 0)
		{
			return 0;
		}
		// This local hides the field st, so each iteration looks at the material and not at the
		// item being enhanced.
		Stuff st;
		int add = 0;
		for (int i = 0; i < lstSelected.Count; i++)
		{
			st = (Stuff)PlayerMgr.Instance.Player.StuffMgr.Query(lstSelected[i].stuffToken);
			if (st.id == 7)
			{
				add += st.Count * 10;
			}
			else if (st.id == 8)
			{
				add += st.Count * 1000;
			}
			else
			{
				add += st.GetEnhanceValue();
			}
		}
		return add;
	}

    #region 强化装备  Enchance 2014-01-27
	/// <summary>
	/// Tokens are joined with "&amp;", e.g. "a&amp;b&amp;c", and sent together with the item's
	/// token; the reply goes to Enchance_Callback.
	/// </summary>
	private void OnBtnEnhance()
	{
		//1.检查是否有额外材料
		if (lstSelected.Count == 0)
		{
			SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("DLGENHANCE_384", "请选择强化材料！"));
			return;
		}
		//2.发送操作请求
		StringBuilder sb = new StringBuilder();
		for (int i = 0; i < lstSelected.Count; i++)
		{
			sb.Append(lstSelected[i].stuffToken);
			if (i != lstSelected.Count-1)
			{
				sb.Append("&");
			}
		}
		Dbase dbase = new Dbase();
		dbase.Add("etoken", st.Token);
		dbase.Add("mat", sb.ToString());
		GameSession.Instance.SendAsyn(3200, dbase, Enchance_Callback, true, 4000L, false);
	}
	/// <summary>
	/// On success the screen is redrawn with the gain tip; otherwise the response description is
	/// shown in a message box.
	/// </summary>
	private void Enchance_Callback(Dbase args)
	{
		if (RpcResponseUtil.IsSuccessAll(args))
		{
			//成功后刷新当前窗体
			ShowInfo(true);
		}
		else
		{
			SingleInstance<MsgBoxMgr>.Instance.ShowOKMessage(string.Empty, RpcResponseUtil.Desc(args), null);
		}
	}
	#endregion
	/// <summary>
	/// Clears the current selection, then walks the material list in display order, adding
	/// experience until the cost reaches the player's money or the next level is covered.
	/// </summary>
	private void OnBtnQuickSelect()
	{

		// 设置已点击快捷选择按钮【右上角小红点不在显示】	
		if (!RedPointHelper.Instance.CheckKnown("enhanceQ"))
		{
			RedPointHelper.Instance.SetKnown("enhanceQ");
			RedPointHelper.Instance.HideRedPoint(btnQuickSelect.transform);
		}
		if (IsFullLevel())
		{
			SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("DLGENHANCE_417", "已强化至最高级"));
			return;
		}
		StuffItemCtrl ctrl = null;
		// Experience still missing for the next level, e.g. a total of 500 for the next level with
		// 420 owned gives 80.
		int needexp = ConfigHelper.GetEquipEnhanceExp_Total(st.stInfo.rank,st.stInfo.level_id,st.Level+1)-st.Exp;
		int addexp = 0;
		Stuff inMat=null;
		int money = PlayerMgr.Instance.Player.Profile.Money;
		// Every control in the old selection is turned off here, so the IsSelected check below
		// only catches controls that were not in that list.
		for (int j = 0; j < lstSelected.Count; j++)
		{
			if (lstSelected[j] != null)
			{
				lstSelected[j].SetSelect(false);
			}
		}
		lstSelected.Clear();
		for (int i = 0; i < lstItems.Count; i++)
		{
			ctrl = lstItems[i];
			if (ctrl == null)
			{
				continue;
			}
			if (ctrl.IsSelected)
			{
				ctrl.SetSelect(false);
				lstSelected.Remove(ctrl);
			}
			inMat = (Stuff)PlayerMgr.Instance.Player.StuffMgr.Query(lstItems[i].stuffToken);
			if (inMat.id == 7)//两种物品分别计算
			{
				addexp += inMat.Count * 10;
			}
			else if (inMat.id == 8)//两种物品分别计算
			{
				addexp += inMat.Count * 1000;
			}
			else
			{
				addexp += inMat.GetEnhanceValue();
			}
			// addexp already includes this item, so the item that would push the cost to the
			// player's money or beyond is left unselected and the walk ends.
			if (money <= bnCommonHelper.CalcMoneyOnEnhance(addexp))
			{
				break;
			}
			ctrl.SetSelect(true);
			lstSelected.Add(ctrl);
			// The walk stops as soon as one level's worth is reached, so quick select aims only at
			// the next level and not at the cap.
			if (needexp <= addexp)
			{
				break;
			}
		}
		EnhancePreview();
	}
	/// <summary>
	/// 物品是否是最高级
	/// </summary>
	/// <returns></returns>
	private bool IsFullLevel()
	{
		int limitLevel = ConfigHelper.GetEquipEnhanceLimit(st.stInfo.rank, st.stInfo.level_id);
		return st.Level >= limitLevel;
	}

	/// <summary>
	/// Only hides the dialog; the selection stays until the next ShowInfo clears it.
	/// </summary>
	void OnBtnBack()
	{
		gameObject.SetActive(false);
	}
}
