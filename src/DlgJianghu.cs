/*
 * Opens a tower dialog and a trial dialog from two buttons, each allowed only once the player's
 * main stage reaches its own unlock threshold. SetData sets the red dots from that stage, while a
 * click below the threshold shows a tip naming the unlocking level instead. The first click after
 * unlock marks the mode known, hides its dot and raises "RedPointRead".
 */
using UnityEngine;
using UnityEngine.UI;
using Game.Config;

public class DlgJianghu : MonoBehaviour
{

    public Button btnTower;

    public Button btnTrain;

    GameObject goTowerRedPoint;

    GameObject goTrainRedPoint;

    void Awake()
    {
        btnTower.onClick.AddListener(btnShow_OnClick);
        btnTrain.onClick.AddListener(btnWanted_OnClick);
        // Each button needs a child named "redpoint"; otherwise Find returns null, Awake throws
        // and the dot fields stay unset for SetData.
        goTowerRedPoint = btnTower.transform.Find("redpoint").gameObject;
        goTrainRedPoint = btnTrain.transform.Find("redpoint").gameObject;
    }

    void Start()
    {

    }

    void Update()
    {

    }


    public void SetData()
    {
        //看看红点显示情况
        DealRedPoint(PlayerMgr.Instance.Player.Profile.MainStage);
    }


    private void DealRedPoint(int stageid)
    {
        // Both dots are cleared first so a dot from an earlier call never survives; only the
        // checks below turn one back on.
        goTowerRedPoint.SetActive(false);
        goTrainRedPoint.SetActive(false);

        // The >= mirrors the click check's <, so a stage equal to the threshold both shows the dot
        // and opens the mode.
        if (!RedPointHelper.Instance.CheckKnown("towerKnown") && stageid >= GlobalConst.ForceShowUnlock)
        {
            goTowerRedPoint.SetActive(true);
        }

        if (!RedPointHelper.Instance.CheckKnown("trainKnown") && stageid >= GlobalConst.TrainUnlock)
        {
            goTrainRedPoint.SetActive(true);
        }
    }

    private void btnShow_OnClick()
    {
        if (PlayerMgr.Instance.Player.Profile.MainStage < GlobalConst.ForceShowUnlock)
        {
            Swift.SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(string.Format(LanguageMgr.Instance.GetText("DLGJIANGHU_63", "完成{0}可解锁【铜人阵】"), ConfigHelper.GetLevelName(GlobalConst.ForceShowUnlock)));
            return;
        }
        DlgMgr.Instance.ShowDlg("TowerDlg", DlgGroup.Middle);

        // A known mode already has its dot hidden, so the event fires only on the first opening.
        if (RedPointHelper.Instance.CheckKnown("towerKnown"))
        {
            return;
        }

        RedPointHelper.Instance.SetKnown("towerKnown");

        goTowerRedPoint.SetActive(false);

        EventSystemManager.Instance.Execute("RedPointRead");
    }

    private void btnWanted_OnClick()
    {
        if (PlayerMgr.Instance.Player.Profile.MainStage < GlobalConst.TrainUnlock)
        {
            Swift.SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(string.Format(LanguageMgr.Instance.GetText("DLGJIANGHU_77", "完成{0}可解锁【试炼】"), ConfigHelper.GetLevelName(GlobalConst.TrainUnlock)));
            return;
        }
        DlgMgr.Instance.ShowDlg("TrialDlg", DlgGroup.Middle);
        if (RedPointHelper.Instance.CheckKnown("trainKnown"))
        {
            return;
        }

        RedPointHelper.Instance.SetKnown("trainKnown");

        goTrainRedPoint.SetActive(false);

        EventSystemManager.Instance.Execute("RedPointRead");
    }

}
