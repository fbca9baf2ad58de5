/*
 * Main screen hosting six tab screens. Awake registers each tab number with JumpMgr, so a tab
 * button click becomes a checked jump to that number, and then opens the map tab. ShowTab hides
 * the previous tab and shows the new one through DlgMgr on the current bottom group. It then hands
 * the new tab its data and records the tab in DlgStateMgr.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 主界面：页签按钮 Tab1~Tab6（英雄、市集、修炼、地图、背包、营地）
/// 页签号即跳转 id（路径 "0&页签"）、功能 id 和红点 id；页签界面显示在当前底层画布上
/// </summary>
public class MainDlg : MonoBehaviour
{
    /// <summary>
    /// Indexed by tab number. Slot 0 is null because tabs start at 1, and id 0 is the return jump,
    /// so the loops start at 1.
    /// </summary>
    static readonly string[] tabDlgs = { null, "Hero/DlgHeroInfo", "ShopDlg", "DlgPractice", "MapDlg", "PackDlg", "TentDlg" };
    // 进入时显示地图
    const int firstTab = 4;
    // DlgStateMgr 里主界面的模块号
    const int module = 0;

    /// <summary>
    /// Stays 0 until the first ShowTab, so curTab &gt; 0 means a tab is already open.
    /// </summary>
    int curTab;

    void Awake()
    {
        UICtrlPair pair = GetComponent<UICtrlPair>();
        for (int i = 1; i < tabDlgs.Length; i++)
        {
            // The tab number is copied into a local so each lambda captures its own value rather
            // than the loop's shared variable.
            int tab = i;
            JumpMgr.Instance.Register(tab, () => ShowTab(tab));
            // Clicks go through JumpTo with the check, so a tab that is not open shows a prompt
            // instead. The route is just the tab number, for example "3".
            pair.GetCtrlComponent<Button>("Tab" + tab).onClick.AddListener(() => JumpMgr.Instance.JumpTo(tab.ToString(), true));
        }
        RedPointMgr.Instance.Register("MainDlg", transform);
        RedPointMgr.Instance.Perform("MainDlg");
        // The first tab is opened directly, without JumpTo's open check.
        ShowTab(firstTab);
    }

    void ShowTab(int tab)
    {
        // Clicking the current tab while it is visible does nothing. If it has been hidden, it is
        // shown again and its data is reset.
        if (curTab == tab && DlgMgr.Instance.FindDlg(tabDlgs[tab]).activeSelf)
        {
            return;
        }
        if (curTab > 0 && curTab != tab)
        {
            HideTab(curTab);
        }
        curTab = tab;
        GameObject go = DlgMgr.Instance.ShowDlg(tabDlgs[tab], DlgGroup.CurBottom);
        switch (tab)
        {
            case 1:
                go.GetComponent<DlgHeroInfo>().SetData(PlayerMgr.Instance.Player.HeroMgr.GetHeroToken());
                break;
            case 2:
                go.GetComponent<ShopDlg>().SetData();
                break;
            case 3:
                go.GetComponent<DlgPractice>().SetData();
                break;
            case 4:
                go.GetComponent<MapDlg>().SetData();
                break;
            case 5:
                go.GetComponent<PackDlg>().SetData();
                break;
            case 6:
                go.GetComponent<TentDlg>().SetData();
                break;
        }
        DlgStateMgr.Instance.SetState(module, tab);
    }

    void HideTab(int tab)
    {
        // The shop tab is the only one closed through its own Close before hiding; the others are
        // only hidden.
        if (tab == 2)
        {
            DlgMgr.Instance.FindDlg(tabDlgs[tab]).GetComponent<ShopDlg>().Close();
        }
        DlgMgr.Instance.HideDlg(tabDlgs[tab]);
    }
}
