/*
 * Shows and hides dialogs through a cached CanvasGroup, falling back to deactivating the object.
 * Subclasses that override Awake must call the base version, or the cache stays null.
 */
using UnityEngine;
using Swift.Lib;
using UnityEngine.UI;
using Game.Config;

/// <summary>
/// 界面基类
/// </summary>
public class DlgBase : MonoBehaviour
{
    private CanvasGroup cg;
    private Transform trans;

    protected virtual void Awake()
    {
        cg = GetComponent<CanvasGroup>();
        trans = GetComponent<Transform>();
    }

    /// <summary>
    /// 显示界面
    /// </summary>
    public virtual void Show()
    {
        if (null != cg)
        {
            cg.alpha = 1;
            cg.blocksRaycasts = true;
        }
    }

    /// <summary>
    /// 隐藏界面
    /// </summary>
    public virtual void Hide()
    {
        if (null != cg)
        {
            cg.alpha = 0;
            cg.blocksRaycasts = false;
        }
        else
        {
            // Without a CanvasGroup, hiding deactivates the object, and Show cannot undo that.
            Close();
        }
    }

    /// <summary>
    /// 关闭界面
    /// </summary>
    public virtual void Close()
    {
        this.gameObject.SetActive(false);
    }
}
