/*
 * Static dialog helpers: formatting a count of seconds as clock text or localized hour/minute
 * text, toggling button interactability, and applying a hex colour string to a UI graphic.
 */
using Swift.Lib;
using UnityEngine;
using UnityEngine.UI;

#region DlgHelper
/// <summary>
/// 界面管理器辅助类
/// </summary>
public class DlgHelper
{
    public static string GetTimeDesc(long time)
    {
        // Splits the seconds into hours, minutes and seconds; e.g. 3725 gives 1, 2 and 5, shown as
        // 01:02:05, and hours are not capped at 24.
        long hor = time / 3600;
        long min = (time - hor * 3600) / 60;
        long sec = (time - hor * 3600) % 60;
        return string.Format("{0:00}:{1:00}:{2:00}", hor, min, sec);
    }

    /// <summary>
    /// 得到00:00时间字符串
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public static string GetTimeDescHM(long time)
    {
        // Seconds are dropped rather than rounded, so 3725 yields 01:02.
        long hor = time / 3600;
        long min = (time - hor * 3600) / 60;
        return string.Format("{0:00}:{1:00}", hor, min);
    }

    /// <summary>
    /// 得到X小时X分钟时间字符串
    /// </summary>
    /// <param name="time"></param>
    /// <returns></returns>
    public static string GetTimeDescHM_CN(long time)
    {
        int hor = (int)(time / 3600);
        int min = (int)((time - hor * 3600) / 60);
        // Under an hour only minutes are shown; e.g. 125 seconds fills the minutes-only template
        // with 2.
        if (hor > 0)
        {
            return string.Format(LanguageMgr.Instance.GetText("DLGHELPER_36", "{0}小时{1}分钟"), hor, min);
        }
        else
        {
            return string.Format(LanguageMgr.Instance.GetText("DLGHELPER_38", "{0}分钟"), min);
        }
    }


    /// <summary>
    /// 进入主线关卡
    /// </summary>
    /// <param name="info"></param>
    /// <param name="skip"></param>
    public static void EnterMainLevel(Game.Config.StageInfo info, bool skip = false)
    {
        
    }

    /// <summary>
    /// 锁住按钮，不能点击
    /// </summary>
    public static void LockBtn(Button btn)
    {
        btn.interactable = false;
    }

    public static void UnlockBtn(Button btn)
    {
        btn.interactable = true;
    }

    /// <summary>
    /// 改变颜色
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="strCol"></param>
    public static void ChangeColor(Graphic obj, string strCol)
    {
        if (string.IsNullOrEmpty(strCol))
        {
            return;
        }
        Color col;
        col = new Color();
        // A leading # is added when missing so both FF0000 and #FF0000 parse; an unparsable string
        // leaves the colour unchanged.
        string colStr = (strCol[0] == '#') ? strCol : "#" + strCol;
        if (ColorUtility.TryParseHtmlString(colStr, out col))
        {
            obj.color = col;
        }
    }
}
#endregion
