/*
 * Shows one reward. SetData takes the name, description and icon from the item config when the
 * type is the item type; otherwise it takes them from the loot-type config and uses a per-type
 * icon. A click opens TipDlg with the stored name and description. The Dbase overload only unpacks
 * type, num, para and token and then calls the full overload.
 */
using Game.Config;
using Swift.Lib;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// 奖励项（Ctrl/BonusItem）：图标、名字、数量，点击显示说明
/// </summary>
public class BonusCtrl : MonoBehaviour
{
    // 奖励类型：物品，para 为物品 id
    const int itemType = 22;

    Image imgIcon;
    Text txtName;
    Text txtCount;
    GameObject goLight;

    string desc;

    void Awake()
    {
        UICtrlPair pair = GetComponent<UICtrlPair>();
        imgIcon = pair.GetCtrlComponent<Image>("icon");
        txtName = pair.GetCtrlComponent<Text>("name");
        txtCount = pair.GetCtrlComponent<Text>("count");
        goLight = pair.GetCtrl("light");
        EventTriggerListener.Get(gameObject).onPointerClick.AddListener(OnClick);
    }

    public void SetData(Dbase bonus)
    {
        SetData(bonus.QueryInt("type"), bonus.QueryInt("num"), bonus.QueryInt("para"), bonus.QueryString("token"));
    }

    /// <summary>
    /// token is not read here; state only decides whether the highlight is lit.
    /// </summary>
    public void SetData(int type, int num, int para, string token = "", HeroItemState state = HeroItemState.Normal)
    {
        string title = string.Empty;
        // Both texts are reset first, so a missing config leaves them empty rather than showing
        // the previous reward's text.
        desc = string.Empty;
        if (type == itemType)
        {
            ItemInfo info = ConfigMgr.Instance.GetItemInfo(para);
            if (info != null)
            {
                title = info.name;
                desc = info.desc;
                // For an item with no config the icon keeps its previous sprite, while every other
                // type always gets its icon set below.
                imgIcon.sprite = IconMgr.GetItem(info.icon.ToString());
            }
        }
        else
        {
            LootTypeInfo info = ConfigMgr.Instance.GetLootTypeInfo(type);
            if (info != null)
            {
                title = info.name;
                desc = info.desc;
            }
            imgIcon.sprite = IconMgr.GetBonus(type.ToString());
        }
        txtName.text = title;
        txtCount.text = num.ToString();
        goLight.SetActive(state == HeroItemState.Highlight);
    }

    void OnClick(PointerEventData eventData)
    {
        GameObject goTip = DlgMgr.Instance.ShowDlg("TipDlg", DlgGroup.Middle);
        // The tip takes its title from txtName.text, so it shows the name most recently set.
        goTip.GetComponent<TipDlg>().SetData(txtName.text, LanguageMgr.Instance.GetText("BONUSCTRL_114", "描述：") + desc, transform);
    }
}
