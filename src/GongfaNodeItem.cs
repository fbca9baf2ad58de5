/*
 * Shows one point of a martial art's progression as not reached, in progress or done. It switches
 * between three backgrounds and tints the description to match. The description comes from the
 * point's own text or, for a key point, from the key effect on its floor.
 */
using Game.Config;
using ProjectS.Game;
using System;
using UnityEngine;
using UnityEngine.UI;

public class GongfaNodeItem : MonoBehaviour
{
    private GameObject goInactiveBg;
    private GameObject goDoingBg;
    private GameObject goDoneBg;
    private Text txtDesc;

    public int Index;
    
    void Awake()
    {
        var ucp = GetComponent<UICtrlPair>();
        goInactiveBg = ucp.GetCtrl("goInactiveBg");
        goDoingBg = ucp.GetCtrl("goDoingBg");
        goDoneBg = ucp.GetCtrl("goDoneBg");
        txtDesc = ucp.GetCtrlComponent<Text>("txtDesc");
    }

    void Start()
    {

    }

    void Update()
    {

    }

    public void SetData(int gfid, GongfaEffectInfo nodeInfo)
    {
        var gongfaState = PlayerMgr.Instance.Player.GrowProfile.GongfaList.QueryInt(gfid.ToString());
        GongfaPointState state;
        // The stored value acts as the last finished point id. With 3 stored, node 4 is Doing,
        // nodes 5 and up are Notyet and nodes 1 to 3 are Done. The equality test must come first
        // because id 4 is also greater than 3.
        if (nodeInfo.id == gongfaState + 1)
        {
            state = GongfaPointState.Doing;
        }
        else if (nodeInfo.id > gongfaState)
        {
            state = GongfaPointState.Notyet;
        }
        else
        {
            state = GongfaPointState.Done;
        }

        SetBg(state);

        // The description is optional on the prefab; without it only the background changes.
        if (txtDesc == null)
            return;
        if (nodeInfo.key_point == 1)
        {
            var kinfo = ConfigHelper.GetKeyOnGongfaFloor(gfid, nodeInfo.floor);
            txtDesc.text = kinfo.effect_desc;
        }
        else
        {
            txtDesc.text = nodeInfo.effect_desc;
        }
    }

    private void SetBg(GongfaPointState state)
    {
        goInactiveBg.SetActive(state == GongfaPointState.Notyet);
        goDoingBg.SetActive(state == GongfaPointState.Doing);
        goDoneBg.SetActive(state == GongfaPointState.Done);

        if (txtDesc == null)
            return;
        switch (state)
        {
            case GongfaPointState.Notyet:
                // Channel values are written out of 255 and divided into Unity's 0 to 1 colour
                // range.
                txtDesc.color = new Color(184f / 255, 184f / 255, 184f / 255);
                break;
            case GongfaPointState.Doing:
                txtDesc.color = new Color(1, 1, 1);
                break;
            case GongfaPointState.Done:
                txtDesc.color = new Color(206f / 255, 251f / 255, 222f / 255);
                break;
        }
    }
}
