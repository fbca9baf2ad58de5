/*
 * Passes whatever object was dragged onto this element to onBatHeroDrop, if a handler is set.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class DropCtrl : MonoBehaviour, IDropHandler
{
    public Action<GameObject> onBatHeroDrop;
    public void OnDrop(PointerEventData eventData)
    {
        GameObject drag = eventData.pointerDrag.gameObject;
        if (null == drag) return;

        if (onBatHeroDrop == null) return;
        onBatHeroDrop(drag);
    }
}
