/*
 * Renders one main-story stage node and marks it passed, locked or current by comparing its id
 * with the stage that follows the player's recorded MainStage. Only the current node's fight
 * control is visible, and clicking it enters that stage through DlgHelper.
 */
using UnityEngine;
using UnityEngine.UI;

public class StageItemCtrl : MonoBehaviour
{
    Transform trans;
    GameObject passOb;
    GameObject lockOb;
    GameObject figthOb;
    Text stageTxt;
    Text nameTxt;
    GameObject bossOb;
    Game.Config.StageInfo stageInfo;
    private void Awake()
    {
        trans = GetComponent<Transform>();
        var uiCtrlPair = GetComponent<UICtrlPair>();
        passOb = uiCtrlPair.GetCtrl("PassOb");
        lockOb = uiCtrlPair.GetCtrl("LockOb");
        figthOb = uiCtrlPair.GetCtrl("FightOb");
        stageTxt = uiCtrlPair.GetCtrlComponent<Text>("StageTxt");
        nameTxt = uiCtrlPair.GetCtrlComponent<Text>("NameTxt");
        bossOb = uiCtrlPair.GetCtrl("BossOb");

        // The listener reads stageInfo when clicked, so it follows whatever SetData stored last; a
        // null stage makes the click do nothing.
        EventTriggerListener.Get(figthOb).onPointerClick.AddListener((d) =>
        {
            if (stageInfo != null)
            {
                DlgHelper.EnterMainLevel(stageInfo, false);
            }
        });
    }

    public Transform Trans
    {
        get { return trans; }
    }

    public void SetData(Game.Config.StageInfo stageInfo)
    {
        this.stageInfo = stageInfo;
        // A null stage clears the stored info but leaves the widgets as they were.
        if (stageInfo == null)
        {
            return;
        }
        var self = PlayerMgr.Instance.Player;
        var nextStage = Game.Config.ConfigMgr.Instance.GetMainNextStage(self.Profile.MainStage);
        // Example: with next stage 1005, stage 1004 shows as passed, 1006 as locked, and 1005
        // shows the fight control.
        passOb.SetActive(stageInfo.id < nextStage);
        lockOb.SetActive(stageInfo.id > nextStage);
        figthOb.SetActive(stageInfo.id == nextStage);
        stageTxt.text = stageInfo.process_desc;
        nameTxt.text = stageInfo.name;
        // The boss marker appears only on the current and later stages whose level_type is 0,
        // never on passed ones.
        bossOb.SetActive(stageInfo.id >= nextStage && stageInfo.level_type == 0);
    }

}
