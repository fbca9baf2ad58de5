using UnityEngine;

/// <summary>
/// 预制件上按名字查找控件
/// </summary>
public class UICtrlPair : MonoBehaviour
{
    public GameObject GetCtrl(string name)
    {
        Transform tf = transform.Find(name);
        return tf == null ? null : tf.gameObject;
    }

    public T GetCtrlComponent<T>(string name)
    {
        GameObject go = GetCtrl(name);
        return go == null ? default(T) : go.GetComponent<T>();
    }
}
