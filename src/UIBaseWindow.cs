/*
 * Adds window state on top of the view base. SetShow records the visibility flag, runs the show or
 * hide hook, then sets the GameObject active to match. InitPosition resets scale and local
 * position so the window sits at its parent's origin.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIBaseWindow : UIViewBase
{
    public Dictionary<string, GameObject> copyGameObj = new Dictionary<string, GameObject>();

    public GameObject closeBtn;

    private bool _isShow;

    public bool isShow {
        get { return _isShow; }
    }

    public override void OnShow()
    {
        base.OnShow();
    }

    //关闭当前窗口
    public virtual void OnClose(GameObject go)
    {
    }

    //初始化位置
    public virtual void InitPosition()
    {
        this.transform.localScale = Vector3.one;
        this.transform.localPosition = Vector3.zero;
    }

    //改变index
    public virtual void SetIndex(int index)
    {
    }

    public virtual void Hide()
    {
    }

    public void SetShow(bool isShow)
    {
        _isShow = isShow;
        if (isShow)
        {
            // Show runs only when the object is not already active in the hierarchy, so calling
            // SetShow(true) again on a visible window does not run it a second time.
            if (!this.gameObject.activeInHierarchy)
            {
                Show();
            }

            this.gameObject.SetActive(true);
        }
        else
        {
            Hide();
            this.gameObject.SetActive(false);
        }
    }
}
