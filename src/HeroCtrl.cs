/*
 * Drives one battle slot's fighter portrait. Awake fetches its tweens and child widgets once,
 * SetData creates the inner hero item on first use, and the action methods replay tweens for
 * entering, attacking, being hurt and healing. The Time properties give each animation's length so
 * a caller can schedule the next battle step, since the action methods only start their tweens.
 * SetData hides the defeat marker that SetDie shows, so one slot can be refilled for another
 * fighter.
 */
using Swift;
using System;
using UnityEngine;
using UnityEngine.UI;

public class HeroCtrl : MonoBehaviour
{
    public Transform Trans;

    private GameObject heroPrefab;
    private Transform heroPoint;

    private BatHeroItemCtrl heroCtrl;
    private GameObject loseOb;

    private TweenPosition enterTp;
    private TweenAlpha enterTa;
    private TweenPosition attackTp;
    private TweenPosition inHurtTp;
    private TweenAlpha inHurtTa;
    private Text dmgTxt;
    private TweenPosition dmgTxtTp;
    private TweenAlpha dmgTxtTa;
    private Text orderTxt;
    private Color healCol = Color.green;
    private Color hurtCol = Color.red;

    private int heroId;
    private int order;

    //进入＋弹出动画时间
    public float EnterTime
    {
        get
        {
            // Length includes the start delay, e.g. a 0.3 s tween with a 0.2 s delay gives 0.5.
            return enterTp.duration + enterTp.delay;
        }
    }
    //攻击时间
    public float AttackTime
    {
        get
        {
            return attackTp.duration + attackTp.delay;
        }
    }
    public float InhurtTime
    {
        get
        {
            return inHurtTp.duration + inHurtTp.delay;
        }
    }
    public float HealTime
    {
        get
        {
            // Heal and damage share the floating number tween, so this length also applies to the
            // number GetHurt shows.
            return dmgTxtTp.duration + dmgTxtTp.delay;
        }
    }

    void Awake()
    {
        Trans = transform;
        //预制件上依次挂着入场、攻击、受伤三个位移动画；空白占位预制件上补齐
        while (GetComponents<TweenPosition>().Length < 3)
        {
            gameObject.AddComponent<TweenPosition>();
        }
        // Indexes follow the component order on the object: 0 is entrance, 1 attack, 2 hurt. The
        // padding loop above guarantees that index 2 exists.
        TweenPosition[] tps = GetComponents<TweenPosition>();
        enterTp = tps[0];
        attackTp = tps[1];
        inHurtTp = tps[2];

        var uiPair = GetComponent<UICtrlPair>();
        loseOb = uiPair.GetCtrl("LoseOb");
        enterTa = uiPair.GetCtrlComponent<TweenAlpha>("EnterMask");
        inHurtTa = uiPair.GetCtrlComponent<TweenAlpha>("InHurtMask");
        dmgTxt = uiPair.GetCtrlComponent<Text>("DmgTxt");
        dmgTxtTa = uiPair.GetCtrlComponent<TweenAlpha>("DmgTxt");
        dmgTxtTp = uiPair.GetCtrlComponent<TweenPosition>("DmgTxt");
        orderTxt = uiPair.GetCtrlComponent<Text>("OrderTxt");
        heroPoint = uiPair.GetCtrlComponent<Transform>("HeroPoint");
        heroPrefab = Resources.Load<GameObject>("Prefabs/Ctrl/BatHeroItem");
    }

    public void SetData(int id, int order, int level, bool isNpc)
    {
        // The inner hero item is created only once and then reused. SetAsFirstSibling puts it
        // first under the anchor, so siblings added later draw over it.
        if (null == heroCtrl)
        {
            var heroItem = GameObjectUtil.CreateItem(heroPrefab, heroPoint);
            heroItem.transform.SetAsFirstSibling();
            heroCtrl = heroItem.GetComponent<BatHeroItemCtrl>();
        }
        heroCtrl.SetActor(id, order, level, isNpc);
        loseOb.SetActive(false);
    }

    public void ShowName(bool show)
    {
        heroCtrl.ShowName(show);
    }

    public void Enter(Action onComplete)
    {
        enterTp.RePlay(true);
        enterTa.RePlay(true);
    }

    public void DoAttack(Action onComplete)
    {
        attackTp.RePlay(true);
    }

    public void GetHeal(int val, Action onCpmplete)
    {
        dmgTxt.color = healCol;
        dmgTxt.text = val.ToString();
        dmgTxtTa.RePlay(true);
        dmgTxtTp.RePlay(true);
    }

    public void GetHurt(int dmg, Action onComplete)
    {
        dmgTxt.color = hurtCol;
        // Damage is shown negated, so a hit of 35 reads -35 in red.
        dmgTxt.text = (-dmg).ToString();
        dmgTxtTa.RePlay(true);
        dmgTxtTp.RePlay(true);

        // The hurt shake and mask fade run together with the floating number.
        inHurtTp.RePlay(true);
        inHurtTa.RePlay(true);
    }

    public void SetDie()
    {
        loseOb.SetActive(true);
    }
}
