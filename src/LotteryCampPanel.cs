/*
 * Shows which of four lottery camps is current and counts down to the next switch. OnEnable
 * subscribes to player data sync under a key built from this instance's id and draws through
 * ShowInfo. OnDisable removes the subscription with the same key, and only PlayerProfile changes
 * cause a redraw. ShowInfo treats LotteryType as a 1-based index into typeNames and campImgs.
 */
using UnityEngine;
using UnityEngine.UI;

using DraroTia;



public class LotteryCampPanel : MonoBehaviour
{
    Image[] campImgs;
    Text titleTxt;
    Text campTxt;
    Text timeTxt;

    CountDownCtrl cdCtrl;

    /// <summary>
    /// Five names for four camps: the last repeats the first, so typeNames[type] with type 4 wraps
    /// round to the first camp's name.
    /// </summary>
    string[] typeNames = new string[5] { "东", "西", "南", "北", "东" };
    void Awake()
    {
        var ccp = this.GetComponent<UICtrlPair>();
        campImgs = new Image[4] {
            ccp.GetCtrlComponent<Image>("1"),
            ccp.GetCtrlComponent<Image>("2"),
            ccp.GetCtrlComponent<Image>("3"),
            ccp.GetCtrlComponent<Image>("4"),
        };
        titleTxt = ccp.GetCtrlComponent<Text>("TitleTxt");
        campTxt = ccp.GetCtrlComponent<Text>("CampTxt");
        timeTxt = ccp.GetCtrlComponent<Text>("TimeTxt");

        cdCtrl = gameObject.AddComponent<CountDownCtrl>();

    }

    void OnEnable()
    {
        IDirtyObject.RegisterSyncRoutine(EmDBSyncType.T_PLAYER_DATA, this.GetInstanceID().ToString(), OnSyncPlayerData);

        this.ShowInfo();
    }

    void OnDisable()
    {
        IDirtyObject.UnregisterSyncRoutine(EmDBSyncType.T_PLAYER_DATA, this.GetInstanceID().ToString());
    }
    void OnSyncPlayerData(IDirtyObject d, Swift.Lib.Dbase db, Swift.Lib.Dbase dirtyFields)
    {
        if (d is DraroTia.PlayerProfile)
        {
            this.ShowInfo();
        }
    }
    void ShowInfo()
    {
        // Stops any running countdown first, so a redraw does not leave an earlier one ticking.
        cdCtrl.Stop();

        PlayerData player = PlayerMgr.Instance.Player;

        int type = player.Profile.LotteryType;
        this.titleTxt.text = string.Format(LanguageMgr.Instance.GetText("LOTTERYCAMPPANEL_59", "{0}阵营"), this.typeNames[type - 1]);
        campTxt.text = string.Format(LanguageMgr.Instance.GetText("LOTTERYCAMPPANEL_60", "— 当前卡池：【{0}】"), this.typeNames[type - 1]);
        var nextName = this.typeNames[type];
        for (int i = 0; i < this.campImgs.Length; i++)
        {
            // Only the current camp's image is white; the other three are grey.
            campImgs[i].color = ((i == type - 1) ? Color.white : Color.gray);
        }

        // The switch is one day, given in milliseconds, after LotterySwitchTime.
        var endTime = player.Profile.LotterySwitchTime + DateUtil.DAY_MILLIONSECONDS;

        this.cdCtrl.SetData(endTime, (t) =>
        {
            this.timeTxt.text = string.Format(LanguageMgr.Instance.GetText("LOTTERYCAMPPANEL_68", "— {0} 后将切换至【{1}】阵营"), DlgHelper.GetTimeDesc(t), nextName);
        }, () =>
        {
            this.cdCtrl.Stop();
        });
       

    }
}
