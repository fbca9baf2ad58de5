/*
 * Skill detail popup. Each SetData variant resolves a SkillInfo, either directly by id or from
 * group and level through ConfigHelper.GetSkillID, and passes it to Show. Show fills the icon,
 * name, grade and description, remembers the skill group, and turns the learn button on or off.
 * Clicking learn hides the popup and hands the remembered group to OnLearnEvent.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Config
{
    /// <summary>
    /// 技能信息（CommonInfo/DlgSkillInfo）：图标、名字、等级、说明；未学会的可以学习
    /// 参数 index、canChange 是给技能槽换技能用的，现有的调用都传 0、false
    /// </summary>
    public class DlgSkillInfo : MonoBehaviour
    {
        SkillItemCtrl icon;
        Text txtName;
        Text txtLevel;
        Text txtDesc;
        Button btnLearn;

        int gid;

        public Action<int> OnLearnEvent;

        void Awake()
        {
            var p = GetComponent<UICtrlPair>();
            icon = p.GetCtrlComponent<SkillItemCtrl>("icon");
            txtName = p.GetCtrlComponent<Text>("name");
            txtLevel = p.GetCtrlComponent<Text>("level");
            txtDesc = p.GetCtrlComponent<Text>("desc");
            btnLearn = p.GetCtrlComponent<Button>("btnlearn");
            btnLearn.onClick.AddListener(OnBtnLearn);
            p.GetCtrlComponent<Button>("btnclose").onClick.AddListener(() => gameObject.SetActive(false));
        }

        public void SetData_ID(int skillID, int index = 0, bool canChange = false)
        {
            Show(ConfigMgr.Instance.GetSkillInfo(skillID), false);
        }

        public void SetData(int skillGid, int index, int level, bool canChange = false, bool learned = false)
        {
            Show(ConfigMgr.Instance.GetSkillInfo(ConfigHelper.GetSkillID(skillGid, level)), false);
        }

        /// <summary>
        /// 未学会：显示学习按钮，点击回调 OnLearnEvent(技能组)
        /// </summary>
        public void SetDataUnlearned(int skillGid, int index, int level, bool canChange)
        {
            Show(ConfigMgr.Instance.GetSkillInfo(ConfigHelper.GetSkillID(skillGid, level)), true);
        }

        void Show(SkillInfo info, bool canLearn)
        {
            gid = info.group;
            icon.SetData_ID(info.id, null);
            txtName.text = info.name;
            // For example, grade 3 shows the text 3 followed by 级.
            txtLevel.text = string.Format("{0}级", info.grade);
            txtDesc.text = info.desc;
            btnLearn.gameObject.SetActive(canLearn);
            // Show clears OnLearnEvent, so a caller must set it after the SetData call; a handler
            // set before that call is lost.
            OnLearnEvent = null;
        }

        void OnBtnLearn()
        {
            // The popup is hidden before the callback runs, so the callback sees it already
            // closed.
            gameObject.SetActive(false);
            if (OnLearnEvent != null)
            {
                OnLearnEvent(gid);
            }
        }
    }
}
