/*
 * Draws one slot in the rank-up picker. The token overload reads a real stuff from the player's
 * inventory and its compose config, and the id overload draws a placeholder from item config
 * alone. state decides which marker is lit, so a caller restyles a slot by calling SetData again
 * with another state. Frame clicks go to the callback passed with a token.
 */
using System;
using AppGame.App;
using Game.Config;
using DraroTia;
using Swift;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class RankUpItemCtrl : MonoBehaviour
{
	private GameObject goBestQuality;
	private GameObject goYellowMark;
	private GameObject goGreenMark;
	private GameObject goGreenArrow;
	private GameObject goLock;
	private GameObject goPlus;
	private GameObject goRedPoint;

	private GameObject goEnhance;
	private GameObject goDesc;
	private GameObject goRank;

	private Image imgHead;
	private Button btnFrame;

	/// <summary>
	/// Each marker in ShowInfo is active only for its own state, so at most one of them shows at a
	/// time.
	/// </summary>
	public ComposeState state = ComposeState.noSelect;//状态分为noSelect,mainSelect, matSelect, matNoSelect, plus, locked六种

	public string token;
	private int id;//用于没有buy的占位图
	/// <summary>
	/// Only the token overload sets this; the id overload keeps whatever callback was already
	/// there.
	/// </summary>
	private Action<RankUpItemCtrl> OnClickEvent;

	void Awake()
	{
		UICtrlPair uicp = GetComponent<UICtrlPair>();

		goBestQuality = uicp.GetCtrl("goBestQuality");
		goYellowMark = uicp.GetCtrl("goYellowMark");
		goGreenMark = uicp.GetCtrl("goGreenMark");
		goGreenArrow = uicp.GetCtrl("goGreenArrow");
		goLock = uicp.GetCtrl("goLock");
		goPlus = uicp.GetCtrl("goPlus");
		goRedPoint = uicp.GetCtrl("goRedPoint");

		goEnhance = uicp.GetCtrl("goEnhance");
		goDesc = uicp.GetCtrl("goDesc");
		goRank = uicp.GetCtrl("goRank");

		imgHead = uicp.GetCtrlComponent<Image>("imgHead");
		btnFrame = uicp.GetCtrlComponent<Button>("btnFrame");

		btnFrame.onClick.AddListener(OnBtnFrame);
	}

	public void SetData(string token, ComposeState state, Action<RankUpItemCtrl> clickevent = null)
	{
		this.token = token;
		this.state = state;
		OnClickEvent = clickevent;
		ShowInfo();
	}

	public void SetData(int id, ComposeState state)
	{
		this.id = id;
		this.state = state;
		ShowInfo_Tmp();
	}

	public void SetRedPoint(bool active = true)
	{
		goRedPoint.SetActive(active);
	}

	private void ShowInfo()
	{
		Stuff st = PlayerMgr.Instance.Player.StuffMgr.GetStuff(token);//通过token获得物品实例

		// A token that is no longer in the inventory leaves the slot showing what it had before.
		if (st == null) return;

		ItemComposeInfo ico = ConfigMgr.Instance.GetItemComposeInfo(st.id);//通过physcial id, 获得该stuff的合成信息
		// reward_item 0 in this config marks the top rank, which lights goBestQuality only in the
		// noSelect state.
		if (ico == null) return;

		id = st.id;

		imgHead.sprite = IconMgr.GetItem(st.stInfo.icon.ToString());//设置物品图片

		btnFrame.image.sprite = IconMgr.GetComFrame(st.stInfo.rank.ToString());//设置物品框

		//物品等级
		if (st.Level > 0)
		{
			goEnhance.SetActive(true);
			goEnhance.GetComponentInChildren<Text>().text = st.Level.ToString();
		}
		else
		{
			goEnhance.SetActive(false);
		}

		//物品装备状况
		if (st.Used)
		{
			goDesc.SetActive(true);
			goDesc.GetComponentInChildren<Text>().text = LanguageMgr.Instance.GetText("todo", "已装备");
		}
		else
		{
			goDesc.SetActive(false);
		}

		//物品阶数
		if (st.stInfo.level_id > 0)
		{
			goRank.SetActive(true);
			// level_id fills the {0} of the localized rank label; zero or below hides the label.
			goRank.GetComponentInChildren<Text>().text = string.Format(LanguageMgr.Instance.GetText("todo", "{0}阶"), st.stInfo.level_id);
		}
		else
		{
			goRank.SetActive(false);
		}

		//-------设置标志位且赋予清晰的逻辑------------
		//下面开始配置super话的setActive的顺序，用于替代if（防止显示顺序冲突）

		//如果没有合成信息说明已经满阶了
		goBestQuality?.SetActive(ico.reward_item == 0 && state == ComposeState.noSelect);

		//黄色选中标志
		goYellowMark?.SetActive(state == ComposeState.mainSelect);

		//绿色选中标志
		goGreenMark?.SetActive(state == ComposeState.matSelect);

		//绿色上箭头表示潜在材料
		goGreenArrow?.SetActive(state == ComposeState.matNoSelect);

		//上锁状态（开启合成功能才可以使用，默认锁住）
		goLock?.SetActive(state == ComposeState.locked);

		//加号状态（占位图）
		goPlus?.SetActive(state == ComposeState.plus);

	}

	private void ShowInfo_Tmp()
	{
		ItemInfo info = ConfigMgr.Instance.GetItemInfo(id);
		// Unlike ShowInfo, a missing config here throws instead of returning.
		if (info == null) throw new Exception(string.Format(LanguageMgr.Instance.GetText("STUFFITEMCTRL_147", "找不到物品配置信息{0}"), id));

		imgHead.sprite = IconMgr.GetItem(info.icon.ToString());
		btnFrame.image.sprite = IconMgr.GetComFrame(info.rank.ToString());
		// Placeholders hide the level, equipped and rank labels, and only goPlus is updated among
		// the state markers.
		goRank.SetActive(false);
		goDesc.SetActive(false);
		goEnhance.SetActive(false);

		goPlus.SetActive(state == ComposeState.plus);
	}

	private void OnBtnFrame()
	{
		// A slot built with the id overload and no earlier callback ignores clicks.
		if (OnClickEvent == null) return;
		OnClickEvent(this);
	}
}
