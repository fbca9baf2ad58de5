/*
 * Fills each SignItemCtrl in ctrls with its 1-based position, and fills them all again whenever
 * the "RefreshSign" event fires between Awake and OnDestroy.
 */
using DraroTia;
using Swift;
using Swift.Lib;
using UnityEngine;
using UnityEngine.UI;

public class SignDlg : MonoBehaviour
{
    public SignItemCtrl[] ctrls;

    void Awake()
    {
        EventSystemManager.Instance.AddListener("RefreshSign", OnRefreshSign);
    }

    void OnDestroy()
    {
        EventSystemManager.Instance.RemoveListener("RefreshSign", OnRefreshSign);
    }

    void OnRefreshSign(Dbase d)
    {
        SetData();
    }

    #region public

    public void SetData()
    {
        // Control i receives i + 1, so the first control gets 1.
        for (int i = 0; i < ctrls.Length; i++)
        {
            ctrls[i].SetData(i + 1);
        }
    }

    #endregion
}
