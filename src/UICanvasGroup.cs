/*
 * Holds the layer canvases for the scene. Awake hands five of their transforms to DlgMgr, so it
 * must have run before ShowDlg picks a parent by group, and it registers a return-to-login handler
 * that deactivates every dialog on the middle and top canvases. ScreenAdapter sets width or height
 * matching on all seven canvas scalers.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 界面画布管理器
/// </summary>
public class UICanvasGroup : MonoBehaviour
{
    // 底层画布
    public Canvas BottomCanvas;
    // 当前界面的底层画布
    public Canvas CurBottomCanvas;
    // 普通界面
    public Canvas NormalCanvas;
    // 中间界面
    public Canvas MiddleCanvas;
    // 最上面界面
    public Canvas TopCanvas;
    // 地图界面
    public Canvas MapCanvas;
    public Canvas MapBottomCanvas;

    void Awake()
    {
        DlgMgr.Instance.BottomCanvas = BottomCanvas.transform;
        DlgMgr.Instance.CurBottomCanvas = CurBottomCanvas.transform;
        DlgMgr.Instance.NormalCanvas = NormalCanvas.transform;
        DlgMgr.Instance.MiddleCanvas = MiddleCanvas.transform;
        DlgMgr.Instance.TopCanvas = TopCanvas.transform;
        JumpMgr.Instance.Register(JumpFuncID.RETURN_LOGIN, ClearDlg);
    }

    private void ClearDlg()
    {
        // Only direct children are deactivated, and any that DlgMgr cached are reactivated by a
        // later ShowDlg.
        foreach (Transform tf in MiddleCanvas.transform)
        {
            tf.gameObject.SetActive(false);
        }
        foreach (Transform tf in TopCanvas.transform)
        {
            tf.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// 屏幕适配
    /// </summary>
    private void ScreenAdapter()
    {
        // 0为宽度权重 1为高度权重
        // 设备 高 / 宽 比值 >= 设计值 以宽度为准 反之以高度为准
        int designWidth = 750;
        int designHeight = 1334;
        // 屏幕设计时宽高比
        float designRatio = (float)designHeight / designWidth;
        int deviceW = Screen.width;
        int deviceH = Screen.height;
        // 设备的宽高比
        float deviceRatio = (float)deviceH / deviceW;
        // The same weight goes to all seven scalers, including the two map canvases that DlgMgr
        // does not hold.
        BottomCanvas.GetComponent<CanvasScaler>().matchWidthOrHeight = deviceRatio >= designRatio ? 0 : 1;
        CurBottomCanvas.GetComponent<CanvasScaler>().matchWidthOrHeight = deviceRatio >= designRatio ? 0 : 1;
        NormalCanvas.GetComponent<CanvasScaler>().matchWidthOrHeight = deviceRatio >= designRatio ? 0 : 1;
        MiddleCanvas.GetComponent<CanvasScaler>().matchWidthOrHeight = deviceRatio >= designRatio ? 0 : 1;
        TopCanvas.GetComponent<CanvasScaler>().matchWidthOrHeight = deviceRatio >= designRatio ? 0 : 1;
        MapCanvas.GetComponent<CanvasScaler>().matchWidthOrHeight = deviceRatio >= designRatio ? 0 : 1;
        MapBottomCanvas.GetComponent<CanvasScaler>().matchWidthOrHeight = deviceRatio >= designRatio ? 0 : 1;
    }
}
