/// <summary>
/// Ten distinct short string keys, grouping profile, shop and notice identifiers under one class.
/// </summary>
public class RefreshKeyConst
{
	public const string PlayerProfile = "playerP";
	public const string HeroProfile = "heroP";
	public const string SkillProfile = "skillP";
	public const string StuffProfile = "stuffP";
	public const string GrowProfile = "growP";
	public const string StatisticProfile = "staticP";
	/// <summary>
	/// The three shop keys differ only in their trailing digit, 0 to 2.
	/// </summary>
	public const string Shop0 = "shop0";
    public const string Shop1 = "shop1";
    public const string Shop2 = "shop2";
    public const string Notice = "notice";
}
