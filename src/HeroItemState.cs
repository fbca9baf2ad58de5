/// <summary>
/// Hero item display states, numbered implicitly from Normal 0 to Chief 9.
/// </summary>
public enum HeroItemState
{
	Normal,
	Locked,
	SelGreen,
	SelYellow,
	UpArrow,
	PlusSign,
	RankMax,
	Highlight,
	RedPoint,
	Chief
}
