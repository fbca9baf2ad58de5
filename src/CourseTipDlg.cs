/*
 * Shows a course tip panel: Awake looks up the child controls through UICtrlPair, and SetData
 * fills them for one course id. The list gets one row per reward from the player's course reward
 * list, then a fatigue row, each cloned from the goItem template under tfList. Clicking the
 * background image hides the whole panel, so SetData must run after Awake and again each time the
 * tip is shown.
 */
using Game.Config;
using DraroTia.Business;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CourseTipDlg : MonoBehaviour
{
    private Text txtName;
    private Text txtTitle;
    private Transform tfList;
    private GameObject goItem;

    private Image imgBg;




    void Awake()
    {
        UICtrlPair uiCtrlPair = this.GetComponent<UICtrlPair>();
        this.txtName = uiCtrlPair.GetCtrlComponent<Text>("txtName");
        this.txtTitle = uiCtrlPair.GetCtrlComponent<Text>("txtTitle");
        this.tfList = uiCtrlPair.GetCtrlComponent<Transform>("tfList");
        this.goItem = uiCtrlPair.GetCtrl("goItem");

        this.imgBg = uiCtrlPair.GetCtrlComponent<Image>("imgBg");
        EventTriggerListener.Get(imgBg.gameObject).onPointerClick.AddListener((d)=> 
        {
            gameObject.SetActive(false);
        });
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Rebuilds the list from scratch; for example, a reward list with two entries yields three
    /// rows, and the last one is always fatigue in red.
    /// </summary>
    public void SetData(int cid, bool hastitle = false)
    {
        CourseInfo course = ConfigMgr.Instance.GetCourseInfo(cid);
        this.txtName.text = course.name;
        this.txtTitle.gameObject.SetActive(hastitle);
        // Old rows are cleared first so repeated calls don't stack entries.
        GameObjectUtil.ClearChildren(this.tfList);

        int reward_id = bnCommonHelper.GetCourseReward(PlayerMgr.Instance.Player, course);
        List<RewardInfo> rewardInfos = ConfigHelper.GetRewardList(reward_id);

        if (rewardInfos.Count > 0)
        {
            RewardInfo rewardInfo = null;
            for (int i = 0; i < rewardInfos.Count; i++)
            {
                rewardInfo = rewardInfos[i];
                GameObject go = GameObjectUtil.CreateItem(this.goItem, this.tfList);
                if (go != null)
                {
                    go.GetComponent<Text>().text = string.Format("{0} <color=green>+{1}</color>", BonusType.GetBonusName(rewardInfo.reward_type), rewardInfo.reward_count);
                }
            }
        }
        GameObject go1 = GameObjectUtil.CreateItem(this.goItem, this.tfList);
        if (go1 != null)
        {
            go1.GetComponent<Text>().text = string.Format("{0} <color=red>+{1}</color>", BonusType.GetBonusName(BonusType.Fatigue) ,course.add_fatigue);
        }
    }
}
