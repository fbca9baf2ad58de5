/*
 * One row of a quick rank-up list. The first hero in the list is the one being ranked up, the rest
 * are its materials, and a result cell previews the next rank. A check toggle decides whether the
 * row takes part, and GetDB returns request data only while the row is checked and has heroes.
 */
using Game.Config;
using DraroTia;
using Swift.Lib;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class RankUpFastItem : MonoBehaviour
{
    private Transform mainPt;
    private Transform subLst;
    private Transform rstPt;
    private GameObject checkOb;
    private GameObject heroPrefab;

    private HeroItemCtrl mainCtrl;
    private HeroItemCtrl rstCtrl;

    private List<DraroTia.Hero> heroLst;
    private bool state;

    private bool State
    {
        get
        {
            return state;
        }
        set
        {
            state = value;
            // The setter keeps the check mark visible exactly when the flag is true.
            checkOb.SetActive(state);
        }
    }

    void Awake()
    {
        UICtrlPair uiPair = GetComponent<UICtrlPair>();
        mainPt = uiPair.GetCtrlComponent<Transform>("MainPt");
        subLst = uiPair.GetCtrlComponent<Transform>("SubLst");
        rstPt = uiPair.GetCtrlComponent<Transform>("RstPt");
        heroPrefab = Resources.Load<GameObject>("Prefabs/Ctrl/HeroItem");
        mainCtrl = GameObjectUtil.CreateItem(heroPrefab, mainPt).GetComponent<HeroItemCtrl>();
        rstCtrl = GameObjectUtil.CreateItem(heroPrefab, rstPt).GetComponent<HeroItemCtrl>();
        checkOb = uiPair.GetCtrl("CheckImg");
        uiPair.GetCtrlComponent<Button>("CheckBtn").onClick.AddListener(delegate
        {
            State = !State;
        });
    }

    public void SetData(List<DraroTia.Hero> heroLst)
    {
        this.heroLst = heroLst;
        // A missing or empty list unchecks the row and leaves the cells unchanged.
        if (this.heroLst == null || this.heroLst.Count == 0)
        {
            State = false;
            return;
        }

        State = true;

        mainCtrl.SetData(this.heroLst[0]);
        int nextId = ConfigHelper.GetNextHeroRank(this.heroLst[0].hInfo.group, this.heroLst[0].Quality);
        HeroInfo nextInfo = ConfigMgr.Instance.GetHeroInfo(nextId);
        // 最高品质时 nextInfo为NULL
        if (nextInfo != null)
        {
            // The preview is filled only when a next rank exists; otherwise the result cell keeps
            // whatever it showed before.
            rstCtrl.SetHero_Tmp(nextId, this.heroLst[0].Level);
        }

        // Starting at index 1 skips the main hero, so each material hero gets its own new cell
        // under subLst.
        for (int i = 1; i < this.heroLst.Count; i++)
        {
            GameObject go = GameObjectUtil.CreateItem(heroPrefab, subLst);
            HeroItemCtrl hc = go.GetComponent<HeroItemCtrl>();
            hc.SetData(this.heroLst[i]);
        }
    }

    public Dbase GetDB()
    {
        if (!State || heroLst == null || heroLst.Count == 0)
        {
            return null;
        }

        // Joins the material tokens from index 1 on with '&'. For example, tokens a, b and c after
        // the main hero give "a&b&c", and a list holding only the main hero gives an empty string.
        StringBuilder ret = new StringBuilder();
        for (int i = 1; i < heroLst.Count; i++)
        {
            ret.Append(heroLst[i].Token);
            if (i != heroLst.Count - 1)
            {
                ret.Append("&");
            }
        }

        DraroTia.Hero hero = heroLst[0];

        Dbase ret_db = new Dbase
        {
            { "token", hero.Token },
            { "mats", ret.ToString() }
        };

        return ret_db;
    }
}
