/*
 * A map grid button that shows a grid's configured name and a state tip, and passes its grid id
 * and state to the callback given in SetData when clicked. One cell can be reused by calling
 * SetData again.
 */
using UnityEngine;
using Game.Config;
using UnityEngine.UI;

/// <summary>
/// 地图格子：名称与状态（3 已摆平 2 可探索 1 未解锁 0 不可见），点击交给 MapDlg
/// </summary>
public class GridCell : MonoBehaviour
{
    private Text txtName;
    private Text txtTip;
    private int gridID;
    private int state;
    /// <summary>
    /// Set by each SetData call and invoked with (gridID, state).
    /// </summary>
    private System.Action<int, int> OnBtnDown;

    void Awake()
    {
        var pair = GetComponent<UICtrlPair>();
        this.txtName = pair.GetCtrlComponent<Text>("txtName");
        this.txtTip = pair.GetCtrlComponent<Text>("txtTip");
        // The click listener is added once in Awake, so SetData can rebind the cell without
        // stacking listeners.
        this.GetComponent<Button>().onClick.AddListener(OnBtnClick);
    }

    public void SetData(int gridID, System.Action<int, int> OnGridBtnDown, int state)
    {
        this.state = state;
        this.gridID = gridID;
        this.OnBtnDown = OnGridBtnDown;
        var info = ConfigMgr.Instance.GetMapGridInfo(gridID);
        // When the config has no entry, the id, state and callback are already stored, so a click
        // still reports them. The texts keep their previous contents.
        if (info == null)
        {
            return;
        }
        this.txtName.text = info.name;
        // State 0 hides both texts, and states 1 to 3 show them.
        this.txtName.gameObject.SetActive(state > 0);
        this.txtTip.gameObject.SetActive(state > 0);
        switch (state)
        {
            case 3:
                this.txtTip.text = LanguageMgr.Instance.GetText("todo", "已摆平");
                break;
            case 2:
                this.txtTip.text = LanguageMgr.Instance.GetText("todo", "可探索");
                break;
            case 1:
                // For a locked grid, the configured tip is preferred. The localized default is
                // used only when info.tip is null or empty.
                this.txtTip.text = string.IsNullOrEmpty(info.tip) ? LanguageMgr.Instance.GetText("todo", "未解锁") : info.tip;
                break;
            // Any other state, including 0, leaves the tip text as it was.
            default:
                break;
        }
    }

    private void OnBtnClick()
    {
        // This guard covers a cell that was clicked before SetData ever ran.
        if (this.OnBtnDown == null)
        {
            return;
        }
        this.OnBtnDown(this.gridID, this.state);
    }
}
