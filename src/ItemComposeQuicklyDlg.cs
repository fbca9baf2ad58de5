/*
 * Lets the player pick equipment categories with toggles and hands the chosen category keys to a
 * callback for batch composing. Awake registers each toggle in dicToggle under an integer key.
 * Every toggle change recolors the confirm button's label by checking whether any selected
 * category holds enough unused copies of a composable item. The caller supplies the callback
 * through SetData. Confirming runs the same check again, then invokes the callback and hides the
 * dialog.
 */
using Game.Config;
using DraroTia.Business;
using DraroTia;
using Swift;
using Swift.Lib;
using Swift.Server;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ItemComposeQuicklyDlg : MonoBehaviour
{
    //武器
    private Toggle tg0;

    //衣服
    private Toggle tg1;

    //帽子
    private Toggle tg2;

    //戒指
    private Toggle tg3;

    //玉佩
    private Toggle tg4;

    //项链
    private Toggle tg5;

    //面饰
    private Toggle tg6;

    //腰带
    private Toggle tg7;

    private Button btnGet;
    private Button btnClose;

    //数据
    private List<int> lstType = new List<int>();
    /// <summary>
    /// Maps the category key passed to the callback to its toggle; UpdateLstType reads only this
    /// map, so a toggle not added here is never reported.
    /// </summary>
    private Dictionary<int, Toggle> dicToggle = new Dictionary<int, Toggle>();

    //回调事件
    Action<List<int>> BtnGetDown;

    void Awake()
    {
        UICtrlPair pair = GetComponent<UICtrlPair>();

        tg0 = pair.GetCtrlComponent<Toggle>("tg0");
        tg1 = pair.GetCtrlComponent<Toggle>("tg1");
        tg2 = pair.GetCtrlComponent<Toggle>("tg2");
        tg3 = pair.GetCtrlComponent<Toggle>("tg3");
        tg4 = pair.GetCtrlComponent<Toggle>("tg4");
        tg5 = pair.GetCtrlComponent<Toggle>("tg5");
        tg6 = pair.GetCtrlComponent<Toggle>("tg6");
        tg7 = pair.GetCtrlComponent<Toggle>("tg7");

        btnGet = pair.GetCtrlComponent<Button>("btnGet");
        btnClose = pair.GetCtrlComponent<Button>("btnClose");
        btnGet.onClick.AddListener(OnBtnGet);
        // Closing only hides the object, so the toggle states and the stored callback are still
        // there the next time it is shown.
        btnClose.onClick.AddListener(() => {
            gameObject.SetActive(false);
        });

        //武器
        dicToggle.Add(1, tg0);

        //衣服
        dicToggle.Add(3, tg1);

        //帽子
        dicToggle.Add(7, tg2);

        //戒指
        dicToggle.Add(5, tg3);

        //玉佩
        dicToggle.Add(2, tg4);

        //项链
        dicToggle.Add(8, tg5);

        //面饰
        dicToggle.Add(6, tg6);

        //腰带
        dicToggle.Add(4, tg7);

        // Listeners are attached only after every key is in dicToggle, and each on or off change
        // reruns the availability check.
        foreach(var toggle in dicToggle.Values)
        {
            toggle.onValueChanged.AddListener(OnTgChanged);
        }
    }

    /// <summary>
    /// Must be called after Awake, since UpdateGetBtn reads btnGet; a null callback is allowed, and
    /// confirming then just closes the dialog.
    /// </summary>
    public void SetData(Action<List<int>> OnBatchCompose)
    {
        //一键批量合成
        BtnGetDown = OnBatchCompose;

        UpdateGetBtn();
    }

    //类型选择改变时
    private void OnTgChanged(bool isOn)
    {
        UpdateGetBtn();
    }

    //检查合成可行性
    private bool CheckComposeAvailable()
    {
        // Reads the toggles first, so with nothing selected the loop never runs and the result is
        // false.
        UpdateLstType();

        foreach (var type in lstType)
        {
            // For each selected category, the player's matching stuff is reduced to compose
            // groups, and every item id in each group is tested in turn.
            var stuffs = bnCommonHelper.GetPlayerStuff(PlayerMgr.Instance.Player, 100, type, false);
            var grps = bnCommonHelper.GetComposeGroupInStuffs(stuffs);
            foreach (var grp in grps)
            {
                var ids = ConfigHelper.GetComposeGroup(grp);
                foreach (var id in ids)
                {
                    var itm = ConfigMgr.Instance.GetItemInfo(id);

                    if (itm.compose != 1)
                        continue;   //装备不能继续合成

                    var info = ConfigMgr.Instance.GetItemComposeInfo(id);

                    if (info == null)
                        continue;   //数据异常

                    if (info.reward_item == 0)
                        continue;   //资质合成不考虑

                    if (itm.rank >= 5)
                        continue;   //太虚合成选项，不作考虑

                    // Stops at the first item with enough unused copies: cost_num 3 with 3 unused
                    // copies returns true, while 2 copies moves on to the next id.
                    if (bnCommonHelper.GetUnusedStuffCount(PlayerMgr.Instance.Player, id) >= info.cost_num)
                        return true;    //有可以合成的装备
                }
            }
        }

        return false;
    }

    //确定按钮
    private void OnBtnGet()
    {
        UpdateLstType();

        // Rechecks here rather than relying on the button color, so the callback is never invoked
        // when nothing can be composed.
        if (!CheckComposeAvailable())
        {
            SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(LanguageMgr.Instance.GetText("todo", "当前没有装备可以合成！"));
            return;
        }

        if (BtnGetDown != null)
            BtnGetDown(lstType);

        gameObject.SetActive(false);
    }

    //通用：改变颜色
    private void ChangeColor(Graphic obj, string strCol)
    {
        Color col;
        col = new Color();

        // If the string does not parse, the graphic keeps its current color.
        if (ColorUtility.TryParseHtmlString(strCol, out col))
        {
            obj.color = col;
        }
    }

    private void UpdateGetBtn()
    {
        //检查合成是否可用
        if (CheckComposeAvailable())
        {
            // The label is highlighted when at least one selected category has something to
            // compose, and white otherwise.
            ChangeColor(btnGet.GetComponentInChildren<Text>(), "#FFF773");
        }
        else
        {
            ChangeColor(btnGet.GetComponentInChildren<Text>(), "#FFFFFF");
        }
    }

    //获取合成类型
    private void UpdateLstType()
    {
        lstType.Clear();

        // Keys are collected in the dictionary's enumeration order, not sorted.
        foreach(var pair in dicToggle)
        {
            if (pair.Value.isOn)
            {
                lstType.Add(pair.Key);
            }
        }
    }
}
