/*
 * Singleton that loads dialog prefabs from Resources under Prefabs/, caches one instance per name
 * and parents each under one of five layer canvases whose transforms UICanvasGroup assigns in its
 * Awake. ShowDlg reuses a cached instance or loads a new one, brings it to the front of its layer
 * and localizes every child Text. HideDlg, FindDlg and MoveToCanvas only consult the cache, so
 * objects created directly through LoadDlg are not reachable through them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 界面管理器
/// </summary>
public class DlgMgr
{
    public static DlgMgr Instance = new DlgMgr();
    public Transform BottomCanvas { get; set; }
    public Transform CurBottomCanvas { get; set; }
    public Transform NormalCanvas { get; set; }
    public Transform MiddleCanvas { get; set; }
    public Transform TopCanvas { get; set; }

    private const string path = "Prefabs/";
    /// <summary>
    /// Maps dialog name to its instance; Destroy empties the map without destroying the
    /// GameObjects.
    /// </summary>
    private Dictionary<string, GameObject> dlgDic = new Dictionary<string, GameObject>();


    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
    }

    /// <summary>
    /// 销毁
    /// </summary>
    public void Destroy()
    {
        dlgDic.Clear();
    }

    /// <summary>
    /// 显示界面
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public GameObject ShowDlg(string name, DlgGroup group = DlgGroup.Middle, Transform parent = null)
    {
        // An explicit parent wins over the group, and any group not matched below falls through to
        // the top canvas.
        if (parent == null)
        {
            if (group == DlgGroup.Bottom)
            {
                parent = BottomCanvas;
            }
            else if (group == DlgGroup.CurBottom)
            {
                parent = CurBottomCanvas;
            }
            else if (group == DlgGroup.Normal)
            {
                parent = NormalCanvas;
            }
            else if (group == DlgGroup.Middle)
            {
                parent = MiddleCanvas;
            }
            else
            {
                parent = TopCanvas;
            }
        }
        GameObject go = null;
        if (dlgDic.TryGetValue(name, out go))
        {
            go.SetActive(true);
            // A cached dialog is reparented and reset on every show, so ShowDlg can move it
            // between layers.
            Normalize(go, parent);
        }
        else
        {
            go = LoadDlg(name, parent);
            dlgDic[name] = go;
        }
        // Being last among its siblings draws it above the other dialogs on the same canvas.
        go.transform.SetAsLastSibling();
        // Localization runs on every show, including when a cached dialog is reused.
        SetTextInChildren(go);
        return go;
    }

    /// <summary>
    /// 隐藏界面
    /// </summary>
    /// <param name="name"></param>
    public void HideDlg(string name)
    {
        GameObject go = null;
        if (dlgDic.TryGetValue(name, out go))
        {
            go.SetActive(false);
        }
    }

    /// <summary>
    /// 得到界面
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public GameObject FindDlg(string name)
    {
        GameObject go = null;
        dlgDic.TryGetValue(name, out go);
        return go;
    }

    /// <summary>
    /// 加载界面
    /// </summary>
    /// <param name="name"></param>
    /// <param name="parent"></param>
    /// <returns></returns>
    public GameObject LoadDlg(string name, Transform parent)
    {
        // The name may contain subfolders, e.g. Ctrl/BonusItem loads Prefabs/Ctrl/BonusItem; a
        // missing prefab returns null without instantiating anything.
        GameObject prefab = Resources.Load<GameObject>(path + name);
        if (null == prefab)
            return null;
        GameObject go = GameObject.Instantiate(prefab);
        // Renaming removes the (Clone) suffix Instantiate adds, so the object name matches the
        // cache key.
        go.name = name;
        go.SetActive(true);
        Normalize(go, parent);
        return go;
    }

    /// <summary>
    /// 设置显示的层级
    /// </summary>
    /// <param name="name"></param>
    /// <param name="group"></param>
    public void MoveToCanvas(string name, DlgGroup group)
    {
        Transform p = null;
        if (group == DlgGroup.Bottom)
        {
            p = BottomCanvas;
        }
        else if (group == DlgGroup.CurBottom)
        {
            p = CurBottomCanvas;
        }
        else if (group == DlgGroup.Normal)
        {
            p = NormalCanvas;
        }
        else if (group == DlgGroup.Middle)
        {
            p = MiddleCanvas;
        }
        else
        {
            p = TopCanvas;
        }
        // Nothing moves when the layer canvas is unassigned or the name is not cached; unlike
        // Normalize, SetParent here keeps the world placement and resets nothing.
        if (p != null)
        {
            GameObject go = FindDlg(name);
            if (go != null)
            {
                go.transform.SetParent(p);
            }
        }
    }



    /// <summary>
    /// 　GameObject规格化
    /// </summary>
    /// <param name="go">要规格化的对象</param>
    /// <param name="parent">父对象</param>
    private void Normalize(GameObject go, Transform parent)
    {
        Transform trans = go.transform;
        trans.SetParent(parent);
        trans.localScale = Vector3.one;
        trans.localPosition = Vector3.zero;
        trans.localRotation = Quaternion.identity;
        // Only objects placed directly on a layer canvas are stretched: zero anchored position and
        // size delta make the rect match its anchor area exactly, while nested items keep their
        // prefab size.
        if (parent == BottomCanvas || parent == CurBottomCanvas || parent == NormalCanvas || parent == MiddleCanvas || parent == TopCanvas)
        {
            RectTransform rectTrans = trans.GetComponent<RectTransform>();
            rectTrans.anchoredPosition = Vector2.zero;
            rectTrans.sizeDelta = Vector2.zero;
        }
    }

    /// <summary>
    /// 处理多语言
    /// </summary>
    /// <param name="go"></param>
    public void SetTextInChildren(GameObject go)
    {
        Text[] txts = go.transform.GetComponentsInChildren<Text>(true);
        for (int i = 0; i < txts.Length; ++i)
        {
            Text text = txts[i];
            // The current string is both the lookup key and the fallback, so a label with no entry
            // keeps its text.
            text.text = LanguageMgr.Instance.GetText(text.text, text.text);
        }
    }
}
