using UnityEngine;

/// <summary>
/// 预制件上按名字查找控件（控件可在预制件的任何一层）
/// </summary>
public class UICtrlPair : MonoBehaviour
{
    public GameObject GetCtrl(string name)
    {
        Transform tf = FindBelow(transform, name) ?? transform.Find(name);
        if (tf == null && transform.parent != null)
        {
            // 不在本节点下的控件，预制件把它摆在了旁边
            tf = FindBelow(transform.parent, name);
        }
        return tf == null ? null : tf.gameObject;
    }

    public T GetCtrlComponent<T>(string name)
    {
        GameObject go = GetCtrl(name);
        return go == null ? default(T) : go.GetComponent<T>();
    }

    // 先找本层，再逐层往下找
    static Transform FindBelow(Transform parent, string name)
    {
        foreach (Transform child in parent)
        {
            if (child.name == name)
                return child;
        }
        foreach (Transform child in parent)
        {
            Transform tf = FindBelow(child, name);
            if (tf != null)
                return tf;
        }
        return null;
    }
}
