/*
 * Gathers the string keys for dialogs and item widgets in one static class, so callers share one
 * literal each; values with a slash carry a folder prefix. Because the fields are const, each
 * value is copied at compile time into the code that reads it.
 */
using UnityEngine;

public static class DlgNamesDefine
{
    /// <summary>
    /// The literal differs from the member name, as do several below, so search by value when
    /// matching an asset.
    /// </summary>
    public const string DifficultySelectDlg = "DifficultySelectDlgNew";
    public const string TeamSelectDlg = "TeamSelectDlg";
    public const string TeamUpIconDlg = "TeamUp/IconDlg";
    public const string GambleDlg = "GambleDlg";
    public const string RewardSelectDlg = "RewardSelectDlg";
    public const string ScoreInfoDlg = "UISummery";
    public const string TowerMapDlg = "TowerMapDlg";
    public const string TowerShopDlg = "TowerShopDlg";
    public const string TowerFateDlg = "TowerFateDlgNew";
    public const string WarlockDlg = "WarlockDlg";
    public const string BattleTeamUpDlg = "TeamUp/TeamUp";
    public const string HeroInfoDlg = "Hero/UIHeroInfoNew";
    public const string RuneListDlg = "Rune/UIRuneList";
    public const string RuneDetailDlg = "Rune/UIRuneDetail";
    public const string RuneMergeDlg = "Rune/UIRuneCompose";
    public const string NoticePopupDlg = "NoticePopup";
    public const string MonsterPassive = "TeamUp/MonsterPassiveWindow";
    public const string BattleUI = "Battle/Battle";
    public const string UITriggeredBond = "TeamUp/UITriggeredBond";
    public const string ConfirmDlg = "NormalConfirmDlg";
    public const string CDKDlg = "ExchangeCodeDlg";
    public const string UIHeroList = "Hero/UIHeroList";
    public const string RuneFullDlg = "Rune/UIRuneFull";
    public const string TeamUpDlg = "TeamUp/UITeamList";
    public const string OpenBoxDlg = "OpenBoxDlg";
    public const string BattleResultDlg = "BattleResultDlg";
    public const string MonsterInfo = "TeamUp/MonsterInfo";
    /// <summary>
    /// Matched as an exact string, so this value must keep its current spelling.
    /// </summary>
    public const string TeamAdjustDlg = "TeamUp/UITeampUp";
    public const string LoginDlg = "LoginDlg";
    public const string CGDlg = "CGDlg";

    public const string NoticeDlg = "Notice";
    public const string NickNameDlg = "Name";

    /// <summary>
    /// UITeamUp prefix, separate from the TeamUp prefix used above.
    /// </summary>
    public const string UITeamUp = "UITeamUp/UITeamUp";
    public const string HeroAwakeInfo = "UITeamUp/HeroAwakeInfo";
    
    public const string UIGallery = "UIGallery";

    /// <summary>
    /// Entries from here on name item widgets rather than whole dialogs.
    /// </summary>
    public const string RuneIconItem = "Rune/StoneListIcon";
    public const string HeroIconItem = "Hero/HeroIcon";
    public const string RuneLabelSwitch = "Rune/RuneLabelSwitch";
    public const string RuneSlotIcon = "UITeamUp/RuneSlotIcon";
    public const string HeroSquareIcon = "UITeamUp/HeroSquareIcon";

    public const string ComposeIcon = "UITeamUp/ComposeIcon";
    public const string PartyLable = "UITeamUp/PartyLable";
}
