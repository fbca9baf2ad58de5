/*
 * Shows a popup for an inner-power realm level-up, comparing the previous realm with the new one.
 * Awake caches the controls named in UICtrlPair and closes the popup when the background image is
 * clicked. SetData then reads two config entries and fills the Now and Next texts under tfLevel,
 * plus the growth description.
 */
using Game.Config;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 内力升级Tip
/// </summary>
public class NeiliLevelUpTip : MonoBehaviour
{
    /// <summary>境界</summary>
    private Transform tfLevel;
    /// <summary>气血</summary>
    private Transform tfHP;
    /// <summary>攻击</summary>
    private Transform tfAttack;
    /// <summary>防御</summary>
    private Transform tfDefend;

    /// <summary>背景图</summary>
    private Image imgBg;
    /// <summary>提升文本</summary>
    private Text txtGrow;

    private void Awake()
    {
        UICtrlPair pair = base.GetComponent<UICtrlPair>();
        this.tfLevel = pair.GetCtrlComponent<Transform>("tfLevel");
        this.tfHP = pair.GetCtrlComponent<Transform>("tfHP");
        this.tfAttack = pair.GetCtrlComponent<Transform>("tfAttack");
        this.tfDefend = pair.GetCtrlComponent<Transform>("tfDefend");
        this.txtGrow = pair.GetCtrlComponent<Text>("txtGrow");
        this.imgBg = pair.GetCtrlComponent<Image>("imgBg");

        // Clicking the background only deactivates the popup; it is not destroyed, so a later
        // SetData call can reuse it.
        EventTriggerListener.Get(this.imgBg.gameObject).onPointerClick.AddListener(delegate
        {
            this.gameObject.SetActive(false);
        });
    }

    private void Start()
    {

    }

    private void Update()
    {

    }

    /// <summary>
    /// 设置数据，curNeili内力境界id（注意传入时需为curneili+1）
    /// </summary>
    /// <param name="curNeili"></param>
    public void SetData(int curNeili)
    {
        // The caller passes the new realm id, and the previous one is taken as id minus one. For
        // example, curNeili 5 compares config entries 4 and 5.
        int lastNeili = curNeili - 1;
        NeiliInfo lastInfo = ConfigMgr.Instance.GetNeiliInfo(lastNeili);
        NeiliInfo nextInfo = ConfigMgr.Instance.GetNeiliInfo(curNeili);

        Text txtCur1 = this.GetNowText(this.tfLevel);
        Text txtCur2 = this.GetNextText(this.tfLevel);

        // A name part equal to "0" means that part is absent. With sub_level_name "0", only
        // level_name is shown. With only the progress part "0", level and sub-level names are
        // joined. Otherwise all three are joined, with "·" before the progress name.
        if (lastInfo.sub_level_name.Equals("0"))
            txtCur1.text = lastInfo.level_name;
        else if (lastInfo.sub_level_progress_name.Equals("0"))
            txtCur1.text = lastInfo.level_name + lastInfo.sub_level_name;
        else
            txtCur1.text = lastInfo.level_name + lastInfo.sub_level_name + "·" +
                           lastInfo.sub_level_progress_name;

        if (nextInfo.sub_level_name.Equals("0"))
            txtCur2.text = nextInfo.level_name;
        else if (nextInfo.sub_level_progress_name.Equals("0"))
            txtCur2.text = nextInfo.level_name + nextInfo.sub_level_name;
        else
            txtCur2.text = nextInfo.level_name + nextInfo.sub_level_name + "·" +
                nextInfo.sub_level_progress_name;
        // The config text stores line breaks as a literal backslash followed by n. These are
        // turned into real newlines so the Text renders them.
        this.txtGrow.text = nextInfo.add_prop_desc.Replace(@"\n", "\n");
    }

    private Text GetNowText(Transform tf)
    {
        // Expects a child named "Now" that carries a Text component under the given row.
        return tf.Find("Now").GetComponent<Text>();
    }

    private Text GetNextText(Transform tf)
    {
        return tf.Find("Next").GetComponent<Text>();
    }
}
