/*
 * Small Unity helpers for building UI lists. CreateItem clones a template under a parent and
 * resets its local transform. ClearChildren empties a container, and FindRootCanvas walks up to
 * the outermost canvas.
 */
using UnityEngine;

/// <summary>
/// GameObject 辅助
/// </summary>
public static class GameObjectUtil
{
    /// <summary>
    /// 以 prefab 为模板在 parent 下创建一项
    /// </summary>
    public static GameObject CreateItem(GameObject prefab, Transform parent)
    {
        GameObject go = Object.Instantiate(prefab);
        // SetParent with one argument keeps the clone's world position, scale and rotation, so the
        // Normalize call below is what places it at the parent's local origin.
        go.transform.SetParent(parent);
        Normalize(go.transform);
        // The clone is activated last, so it shows even when the template itself is kept inactive.
        go.SetActive(true);
        return go;
    }

    /// <summary>
    /// 销毁所有子物体
    /// </summary>
    public static void ClearChildren(Transform parent)
    {
        // Iterating backwards keeps the remaining indices valid. Each child is detached, so
        // childCount drops at once, even though Destroy only takes effect at the end of the frame.
        for (int i = parent.childCount - 1; i >= 0; i--)
        {
            Transform child = parent.GetChild(i);
            child.SetParent(null);
            Object.Destroy(child.gameObject);
        }
    }

    /// <summary>
    /// 最外层的画布
    /// </summary>
    public static Canvas FindRootCanvas(Transform trans)
    {
        Canvas[] canvases = trans.GetComponentsInParent<Canvas>();
        // GetComponentsInParent lists this object first and then its ancestors, so the last entry
        // is the outermost canvas. The result is null when there is none.
        return canvases.Length == 0 ? null : canvases[canvases.Length - 1];
    }

    public static void Normalize(Transform trans)
    {
        trans.localPosition = Vector3.zero;
        trans.localScale = Vector3.one;
        trans.localRotation = Quaternion.identity;
    }
}
