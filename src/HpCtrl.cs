/*
 * Holds a current and maximum HP pair and mirrors it to a text label and a filled image.
 */
using Swift;
using UnityEngine;
using UnityEngine.UI;

public class HpCtrl : MonoBehaviour
{
    private Text hpTxt;
    private Image hpImg;

    private int curHp;
    private int totalHp;

    // 死亡
    public bool isDie { get { return curHp <= 0; } }

    void Awake()
    {
        var uiController = GetComponent<UICtrlPair>();
        hpTxt = uiController.GetCtrlComponent<Text>("HpTxt");
        hpImg = uiController.GetCtrlComponent<Image>("HpImg");
    }

    // 当前血量
    public int CurHP { get { return curHp; } }

    // 设置数据
    public void SetData(int curHp, int totalHp)
    {
        this.curHp = curHp;
        this.totalHp = totalHp;
        ShowInfo();
    }

    // 增加血量 负值为掉血
    // 返回是否触发死亡
    public bool ChangeHp(int val)
    {
        curHp += val;
        // Clamps the result to 0..totalHp. For example, 30 of 100 changed by -50 becomes 0 and
        // returns true, while +90 becomes 100.
        curHp = curHp < 0 ? 0 : (curHp > totalHp ? totalHp : curHp);
        ShowInfo();
        return curHp == 0;
    }

    // 显示血量
    private void ShowInfo()
    {
        hpTxt.text = string.Format("{0}/{1}", curHp, totalHp);
        // Fill fraction, e.g. 25 of 100 gives 0.25.
        hpImg.fillAmount = (curHp * 1f) / totalHp;
    }
}
