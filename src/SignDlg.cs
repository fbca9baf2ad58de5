using DraroTia;
using Swift;
using UnityEngine;
using UnityEngine.UI;

public class SignDlg : MonoBehaviour
{
    public SignItemCtrl[] ctrls;

    void Awake()
    {
        EventSystemManager.Instance.AddListener("RefreshSign", (d) =>
        {
            SetData();
        });
    }

    #region public

    public void SetData()
    {
        for (int i = 0; i < ctrls.Length; i++)
        {
            ctrls[i].SetData(i + 1);
        }
    }

    #endregion
}
