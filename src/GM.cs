/// <summary>
/// 预制件 "GM"（DlgHeroInfo 的密令打开）：根上挂的是作弊界面 GMDlg
/// </summary>
public class GM : GMDlg
{
}
