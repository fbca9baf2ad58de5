/*
 * Shows a title and content popup, and when given a target transform it places the popup at the
 * target's lower or upper edge, then shifts it by the amount it overflows the screen so it stays
 * on screen. Clicking the BG control hides it.
 */
using Swift;
using UnityEngine;
using UnityEngine.UI;

public class TipDlg : UnityEngine.MonoBehaviour
{
    private RectTransform rt;
    private Text titleTxt;
    private Text contentTxt;
    private float minX;
    private float maxX;

    private void Awake()
    {
        UICtrlPair ctrlPair = GetComponent<UICtrlPair>();
        rt = ctrlPair.GetCtrlComponent<RectTransform>("RT");

        titleTxt = ctrlPair.GetCtrlComponent<Text>("TitleTxt");
        contentTxt = ctrlPair.GetCtrlComponent<Text>("ContentTxt");

        EventTriggerListener.Get(ctrlPair.GetCtrl("BG")).onPointerClick.AddListener(
            (UnityEngine.EventSystems.PointerEventData d) => { gameObject.SetActive(false); });
    }

    /// <param name="dir">1 显示在目标下方，2 显示在目标上方</param>
    public void SetData(string title, string content, Transform tarTrans = null, int dir = 1)
    {
        // With a null or empty title, the title object is hidden.
        titleTxt.gameObject.SetActive(!string.IsNullOrEmpty(title));
        titleTxt.text = title;
        contentTxt.text = content;

        SetPosition(tarTrans, dir);
    }

    void SetPosition(Transform tarTrans, int dir)
    {
        // Without a target, the popup sits at the local origin and is not clamped.
        if (null == tarTrans)
        {
            rt.localPosition = Vector3.zero;
            return;
        }

        var tarRT = tarTrans.GetComponent<RectTransform>();
        var worldX = tarRT.position.x;
        // dir 2 puts the anchor at the target's top edge; any other value puts it at the bottom
        // edge.
        var worldY = dir == 2 ? (tarRT.position.y + tarRT.rect.height / 2) : (tarRT.position.y - tarRT.rect.height / 2);
        rt.position = new Vector3(worldX, worldY, 0);
        AdjustPos(rt);
    }

    void AdjustPos(RectTransform tfTip)
    {
        var root = GameObjectUtil.FindRootCanvas(transform);
        var scaler = root.GetComponent<CanvasScaler>();

        // The work area is the screen centred on the origin, scaled into canvas reference units.
        // For example, a reference width of 1080 on a 540-pixel-wide screen with
        // matchWidthOrHeight not 1 gives a scale of 2.
        Rect workArea = new Rect(-Screen.width / 2, -Screen.height / 2, Screen.width, Screen.height);
        float scale = scaler.matchWidthOrHeight == 1 ? scaler.referenceResolution.y / Screen.height : scaler.referenceResolution.x / Screen.width;
        workArea = new Rect(workArea.x * scale, workArea.y * scale, workArea.width * scale, workArea.height * scale);

        var bound = RectTransformUtility.CalculateRelativeRectTransformBounds(root.transform, tfTip.transform);
        Vector2 res = Vector2.zero;
        // If the left edge lies left of the work area, the popup moves right by the overflow, e.g.
        // a left edge of -600 against -540 gives +60; otherwise an overflow past the right edge
        // (width / 2) moves it left.
        if (bound.center.x - bound.extents.x < workArea.x)
        {
            res.x += Mathf.Abs(bound.center.x - bound.extents.x - workArea.x);
        }
        else if (bound.center.x + bound.extents.x > workArea.width / 2)
        {
            res.x -= Mathf.Abs(bound.center.x + bound.extents.x - workArea.width / 2);
        }

        if (bound.center.y - bound.extents.y < workArea.y)
        {
            res.y += Mathf.Abs(bound.center.y - bound.extents.y - workArea.y);
        }
        else if (bound.center.y + bound.extents.y > workArea.height / 2)
        {
            res.y -= Mathf.Abs(bound.center.y + bound.extents.y - workArea.height / 2);
        }

        // The offset is added to the anchored position, so the clamp holds relative to the
        // position just set.
        tfTip.anchoredPosition += res;
    }
}
