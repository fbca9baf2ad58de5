/*
 * Represents one selectable lottery pool, identified by the inspector-set type, and shows whether
 * it is the player's current pool. While enabled it subscribes to player data syncs under its
 * instance id and redraws when a PlayerProfile changes. The current pool shows a countdown fed by
 * a time one day after the last switch. Pressing an inactive pool asks for confirmation, then
 * sends a switch request carrying its type, and shows the error text if the request fails.
 */
using UnityEngine;
using UnityEngine.UI;
using Swift.Lib;
using Swift.Server;

public class SwitchItemCtrl : MonoBehaviour
{
    public int type;
    GameObject grayOb;
    GameObject highLightOb;
    Text timeTxt;

    string[] typeNames = new string[] { "东", "西", "南", "北", "东" };
    CountDownCtrl cdCtrl;

    private void Awake()
    {
        var uiCtrlPair = GetComponent<UICtrlPair>();
        grayOb = uiCtrlPair.GetCtrl("GrayOb");
        highLightOb = uiCtrlPair.GetCtrl("HighLightOb");
        timeTxt = uiCtrlPair.GetCtrlComponent<Text>("TimeTxt");

        // The switch button sits on the gray (inactive) state, which is hidden for the current
        // pool, so the current pool cannot be re-selected.
        grayOb.GetComponent<Button>().onClick.AddListener(OnSwitchBtn);

        // The countdown component is added at runtime, so each item has its own.
        cdCtrl = gameObject.AddComponent<CountDownCtrl>();
    }

    private void OnEnable()
    {
        // Keying the registration by instance id lets several items subscribe at once, and lets
        // OnDisable remove only this item's registration.
        IDirtyObject.RegisterSyncRoutine(EmDBSyncType.T_PLAYER_DATA, GetInstanceID().ToString(), OnSyncPlayerData);
        ShowInfo();
    }

    private void OnDisable()
    {
        IDirtyObject.UnregisterSyncRoutine(EmDBSyncType.T_PLAYER_DATA, GetInstanceID().ToString());
    }

    void OnSyncPlayerData(IDirtyObject d, Dbase db, Dbase dirtyFields)
    {
        if (d is DraroTia.PlayerProfile)
        {
            ShowInfo();
        }
    }

    void ShowInfo()
    {
        // Any running countdown is stopped first, so moving away from this pool leaves no timer
        // ticking.
        cdCtrl.Stop();
        var self = PlayerMgr.Instance.Player;
        int curType = self.Profile.LotteryType;
        grayOb.SetActive(curType != type);
        highLightOb.SetActive(curType == type);

        if ( curType == type )
        {
            // Adds one day in milliseconds (24 × 60 × 60 × 1000 = 86,400,000) to the stored switch
            // time.
            long leftTime = self.Profile.LotterySwitchTime + 24 * 60 * 60 * 1000;
            cdCtrl.SetData(leftTime, (t) => { timeTxt.text = DlgHelper.GetTimeDesc(t); }, () => { cdCtrl.Stop(); });
        }
    }

    void OnSwitchBtn()
    {
        Swift.SingleInstance<MsgBoxMgr>.Instance.ShowOKCancelMessage(LanguageMgr.Instance.GetText("SWITCHITEMCTRL_73","提示"), LanguageMgr.Instance.GetText("SWITCHITEMCTRL_73_1","是否切换卡池"), () =>
        {
            var para = new Dbase();
            para.Add("type", type);
            // A successful reply has no handler here; the display changes only when
            // OnSyncPlayerData receives a PlayerProfile update.
            GameSession.Instance.SendAsyn((ushort)3002, para, (res) =>
            {
                if (!RpcResponseUtil.IsSuccessAll(res))
                {
                    Swift.SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(RpcResponseUtil.Desc(res));
                    return;
                }
            }, true, 4000L, false);
        }, null);
    }
}
