/*
 * Contract for a red-point manager, which looks up a checker by id and toggles a component on or
 * off.
 */
using Game.Config;
public interface IRedPointMgr
{
	RedPointChecker GetChecker(int id);
	void SetComp(RedPointInfo info, bool active);
}
