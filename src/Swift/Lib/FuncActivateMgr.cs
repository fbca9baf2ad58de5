/*
 * Decides whether a game function is open for the current player. It looks up the function's
 * system-unlock row and asks bnCommonHelper.CheckCellPassed whether the player has passed that
 * row's grid cell. Nothing is cached, so every check is worked out fresh.
 */
using DraroTia.Business;
using Game.Config;

namespace Swift.Lib
{
    /// <summary>
    /// 功能开放：功能 id 即系统解锁表的 id，没有解锁行或其格子已通过即开放
    /// </summary>
    public class FuncActivateMgr
    {
        public static FuncActivateMgr Instance = new FuncActivateMgr();

        /// <summary>
        /// 登录后调用；开放与否每次按玩家的格子现算，没有要准备的
        /// </summary>
        public void Init()
        {
        }

        /// <param name="showTip">未开放时飘字提示</param>
        public bool CheckFuncActive(int id, bool showTip = false)
        {
            SystemUnlockInfo info = ConfigMgr.Instance.GetSystemUnlockInfo(id);
            // A function with no unlock row counts as open.
            if (info == null || bnCommonHelper.CheckCellPassed(PlayerMgr.Instance.Player, info.grid_id))
            {
                return true;
            }
            if (showTip)
            {
                MsgBoxMgr.Instance.ShowTipMessage(SystemUnlockMgr.Instance.GetFuncTip(id));
            }
            return false;
        }
    }
}
