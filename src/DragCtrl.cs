/*
 * Lets a UI element follow the pointer while it is dragged, raising the optional onBeginDrag,
 * onDrag and onEndDrag callbacks around the move.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/* 
 * 注意：  这个脚本要挂接的对象的父对象一定是Canvas
 *         他的父对象如果有缩放（不是Canvas），将导致拖拽出现偏差
 */
[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(CanvasGroup))]
[RequireComponent(typeof(GraphicRaycaster))]

public class DragCtrl : MonoBehaviour
{
    public Action onBeginDrag;
    public Action onDrag;
    public Action onEndDrag;

    Transform trans;
    RectTransform rt;
    CanvasGroup cg;
    GraphicRaycaster gr;
    void Awake()
    {
        trans = transform;
        rt = GetComponent<RectTransform>();
        cg = gameObject.GetComponent<CanvasGroup>();
        gr = gameObject.GetComponent<GraphicRaycaster>();
        EventTriggerListener.Get(gameObject).onBeginDrag.AddListener((d) => {
            // Turning off raycast blocking lets the pointer reach whatever lies under the dragged
            // element, so a drop target there can receive the drop; the end of the drag turns it
            // back on.
            cg.blocksRaycasts = false;
            // Moving to last sibling draws the element above its siblings.
            trans.SetAsLastSibling();
            if (onBeginDrag == null) return;
            onBeginDrag();
        });
        EventTriggerListener.Get(gameObject).onDrag.AddListener((d) => {
            Vector3 newpos;
            // If the screen point can't be mapped onto the element's plane, the element stays put
            // and onDrag isn't raised.
            if (RectTransformUtility.ScreenPointToWorldPointInRectangle(rt,
                    d.position, d.pressEventCamera, out newpos))
            {
                rt.position = newpos;
                if (onDrag == null) return;
                onDrag();
            }
        });
        EventTriggerListener.Get(gameObject).onEndDrag.AddListener((d) => {
            cg.blocksRaycasts = true;
            if (onEndDrag == null) return;
            onEndDrag();
        });
    }
}
