/*
 * Rebuilds a row of star icons: SetData empties tfList, clones tfItem once per star into it, then
 * SetPosition puts this object at a fixed anchored offset.
 */
using UnityEngine;
using UnityEngine.UI;

public class ComposeStarCtrl : MonoBehaviour
{
    //说明：星星并排模型（不含血条，血条用）
    //0201
    public Transform tfItem;
    public Transform tfList;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void SetData(int starts)
    {
        // Clearing runs before the guard, so zero, negative stars or a missing tfItem leave an
        // empty row and skip repositioning.
        GameObjectUtil.ClearChildren(tfList);
        if (tfItem != null && starts > 0)
        {
            for (int i = 0; i < starts; i++)
            {
                GameObjectUtil.CreateItem(tfItem.gameObject, tfList);
            }
            SetPosition();
        }
    }

    public void SetPosition()
    {
        RectTransform rect = GetComponent<RectTransform>();
        if(rect != null)
        {
            rect.anchoredPosition = new Vector2(0, 3f);
        }
    }
}
