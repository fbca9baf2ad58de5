/*
 * Lays out UI map cells inside a content RectTransform using integer grid coordinates, and sizes
 * the content to fit them. CreateMap makes one cell per dictionary entry and sets the content size
 * from scratch. CreateSpecial adds one larger item on the same grid and only ever grows the
 * content, so CreateMap must run first when both are used. Each new object is passed to the
 * callback with its id.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapCreateMgr : MonoBehaviour
{
    public static MapCreateMgr Instance = new MapCreateMgr();

    /// <summary>
    /// The small cell's size is the grid step here. With 100x100 cells and spacing 10, a big item
    /// at (2,1) lands at (220,110), and the content grows to at least 220 plus the big item's
    /// width.
    /// </summary>
    public void CreateSpecial(GameObject goMap, GameObject goCell, GameObject goSpecial, KeyValuePair<int, Vector2> pair, Action<int, GameObject> callback, int intervalX = 0, int intervalY = 0)
    {
        RectTransform goMapRTF = goMap.GetComponent<RectTransform>();
        RectTransform goCellRTF = goCell.GetComponent<RectTransform>();
        RectTransform goSpecialRTF = goSpecial.GetComponent<RectTransform>();

        // Lower-left anchors and pivot are set again because an earlier CreateMap or CreateSpecial
        // left the content centered; with pivot zero, the resize below extends it right and up.
        InitRTF(goMapRTF);
        InitRTF(goCellRTF);
        InitRTF(goSpecialRTF);

        float itemWidth = goCellRTF.rect.width;
        float itemHeight = goCellRTF.rect.height;
        float sWidth = goSpecialRTF.rect.width;
        float sHeight = goSpecialRTF.rect.height;
        float width = goMapRTF.rect.width;
        float height = goMapRTF.rect.height;
        // Math.Max keeps any size already set by CreateMap or earlier big items, so the content
        // never shrinks here.
        width = Math.Max(width, (pair.Value.x * (itemWidth + intervalX)) + sWidth);
        height = Math.Max(height, (pair.Value.y * (itemHeight + intervalY)) + sHeight);
        goMapRTF.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
        goMapRTF.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
        GameObject go = GameObjectUtil.CreateItem(goSpecial, goMap.transform);
        go.GetComponent<RectTransform>().localPosition = new Vector3(pair.Value.x * (itemWidth + intervalX), pair.Value.y * (itemHeight + intervalY), 0);

        if (callback != null)
        {
            callback(pair.Key, go);
        }

        CenterRTF(goMapRTF);
    }

    public void CreateMap(GameObject goMap, GameObject goCell, Dictionary<int, Vector2> coDic, Action<int, GameObject> callback, int offset = 0, int intervalX = 0, int intervalY = 0)
    {
        RectTransform goMapRTF = goMap.GetComponent<RectTransform>();
        RectTransform goCellRTF = goCell.GetComponent<RectTransform>();

        InitRTF(goMapRTF);
        InitRTF(goCellRTF);

        float itemWidth = goCellRTF.rect.width;
        float itemHeight = goCellRTF.rect.height;

        int maxX = 0;
        int maxY = 0;
        float width = 0;
        float height = 0;

        // maxX and maxY start at 0 and take the truncated coordinate, so negative coordinates
        // never reduce the size.
        foreach (var pair in coDic)
        {
            int id = pair.Key;
            Vector2 co = pair.Value;
            if (co.x > maxX)
            {
                maxX = (int)co.x;
            }
            if (co.y > maxY)
            {
                maxY = (int)co.y;
            }
            GameObject go = GameObjectUtil.CreateItem(goCell, goMap.transform);
            go.GetComponent<RectTransform>().localPosition = new Vector3(co.x * (itemWidth + intervalX), co.y * (itemHeight + intervalY), 0);

            if (callback != null)
            {
                callback(id, go);
            }
        }

        // One step per column up to the largest, plus one cell, plus offset extra steps. For
        // example, maxX 4, width 100, spacing 10 and offset 1 give 4*110+100+110 = 650. An empty
        // dictionary yields one cell plus the offset.
        width = (maxX * (itemWidth + intervalX)) + itemWidth + (offset * (itemWidth + intervalX));
        height = (maxY * (itemHeight + intervalY)) + itemHeight + (offset * (itemHeight + intervalY));

        goMapRTF.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, width);
        goMapRTF.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);

        CenterRTF(goMapRTF);
    }

    /// <summary>
    /// Lower-left anchors and pivot let a child's localPosition be the plain product of coordinate
    /// and step, measured from the parent's bottom-left corner.
    /// </summary>
    private void InitRTF(RectTransform rtf)
    {
        rtf.anchorMax = Vector2.zero;
        rtf.anchorMin = Vector2.zero;
        rtf.pivot = Vector2.zero;
    }

    /// <summary>
    /// Center anchors and pivot let MapDlg.PlaceToCenter move the content through anchoredPosition
    /// relative to the middle of its parent.
    /// </summary>
    private void CenterRTF(RectTransform rtf)
    {
        rtf.pivot = new Vector2(0.5f, 0.5f);
        rtf.anchorMax = new Vector2(0.5f, 0.5f);
        rtf.anchorMin = new Vector2(0.5f, 0.5f);
    }
}

/// <summary>
/// Values MapDlg keeps in nowMapType; Default tells MapDlg.SetData to keep the map already shown.
/// </summary>
public class MapType
{
    public const int SectionMap = 1;
    public const int GridMap = 2;
    public const int Default = -1;
}
