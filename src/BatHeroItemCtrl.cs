/*
 * Shows one battle or formation portrait. SetActor fills it from an NPC or hero config id during
 * battle. SetHero fills it from a Hero object for a formation slot, or blanks the slot. For
 * heroes, both paths end in ShowHeroInfo, which reads the config through the id field. Awake must
 * run before either of them, since it resolves the child controls through UICtrlPair and wires the
 * frame click, which reports the current Hero and id through onClick.
 */
using Game.Config;
using DraroTia;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 战斗与布阵中的英雄/怪物头像：头像、名字、等级、出场顺序
/// </summary>
public class BatHeroItemCtrl : MonoBehaviour
{
    private Image imgHead;
    private Button btnFrame;
    private Text txtName;
    private Text txtLevel;
    private Text txtOrder;

    public Hero Hero;
    public int Order;

    /// <summary>
    /// Config id of what is shown, and 0 for an empty slot; ShowHeroInfo reads it, so it has to be
    /// set before that call.
    /// </summary>
    private int id;

    public System.Action<Hero, int> onClick;

    void Awake()
    {
        var uiPair = GetComponent<UICtrlPair>();
        imgHead = uiPair.GetCtrlComponent<Image>("Head");
        btnFrame = uiPair.GetCtrlComponent<Button>("Frame");
        txtName = uiPair.GetCtrlComponent<Text>("NameTxt");
        txtLevel = uiPair.GetCtrlComponent<Text>("LevelTxt");
        txtOrder = uiPair.GetCtrlComponent<Text>("OrderTxt");

        btnFrame.onClick.AddListener(OnBtnFrameClick);
    }

    // 战斗角色：英雄或怪物配置id，level<0 不显示等级
    public void SetActor(int id, int order, int level, bool isNpc)
    {
        this.id = id;
        Order = order;
        txtOrder.text = order.ToString();
        // For example, level 5 shows Lv.5, and -1 leaves the text empty.
        txtLevel.text = level < 0 ? string.Empty : string.Format("Lv.{0}", level);

        if (isNpc)
        {
            NpcInfo npcInfo = ConfigMgr.Instance.GetNpcInfo(id);
            // A missing config throws rather than showing a blank portrait.
            if (npcInfo == null)
            {
                throw new System.Exception(string.Format(LanguageMgr.Instance.GetText("HEROITEMCTRL_172", "找不到怪物配置信息{0}"), id));
            }
            imgHead.sprite = IconMgr.GetNpc(npcInfo.icon.ToString());
            btnFrame.image.sprite = IconMgr.GetComFrame(npcInfo.rank.ToString());
            txtName.text = npcInfo.name;
        }
        else
        {
            // SetActor does not touch Hero, so after it a click passes whatever Hero the last
            // SetHero left, together with this id.
            ShowHeroInfo();
        }
        imgHead.gameObject.SetActive(true);
    }

    // 布阵槽位：hero 为空表示空位
    public void SetHero(Hero hero, int order)
    {
        Hero = hero;
        Order = order;
        txtOrder.text = order.ToString();
        if (hero == null)
        {
            // Resetting id makes a click on an empty slot report (null, 0).
            id = 0;
            imgHead.gameObject.SetActive(false);
            txtName.text = string.Empty;
            txtLevel.text = string.Empty;
            return;
        }

        id = hero.id;
        ShowHeroInfo();
        // In a formation slot the level always comes from the Hero, never from a parameter.
        txtLevel.text = string.Format("Lv.{0}", hero.Level);
        imgHead.gameObject.SetActive(true);
    }

    public void ShowName(bool show)
    {
        txtName.gameObject.SetActive(show);
    }

    private void ShowHeroInfo()
    {
        HeroInfo heroInfo = ConfigMgr.Instance.GetHeroInfo(id);
        if (heroInfo == null)
        {
            throw new System.Exception(string.Format(LanguageMgr.Instance.GetText("HEROITEMCTRL_152", "找不到英雄配置信息{0}"), id));
        }
        imgHead.sprite = IconMgr.GetHero(heroInfo.icon.ToString());
        btnFrame.image.sprite = IconMgr.GetHeroFrame(heroInfo.rank.ToString());
        txtName.text = heroInfo.name;
    }

    private void OnBtnFrameClick()
    {
        if (onClick != null)
        {
            onClick.Invoke(Hero, id);
        }
    }
}
