/*
 * Runs a quick batch-compose of the player's unequipped stuff of base type 100 in the chosen
 * sub-types. SetData builds the grid from the local inventory, then sends request 3202 with the
 * sub-types, and the server reply carries the rewards. On success, AutoCompose replays the merges
 * on screen: it scans the sorted list from the end, uses CanAutoCompose to find a full run of
 * identical items, and calls ComposeAnim to shake that run and collapse it into its reward.
 * bonusLst, filled from the reply, is shown as one tip when the replay ends or when the back
 * button cuts it short.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DraroTia;
using Swift.Lib;
using Swift.Server;
using Swift;
using AppGame.App;
using Game.Config;
using UnityEngine;
using UnityEngine.UI;
using DraroTia.Business;

///快速合成通知界面
public class ItemRankUpQuickDlg : MonoBehaviour
{
    private Transform tfContainer;
    private Button btnBack;
    /// <summary>
    /// Set while AutoCompose runs. OnBtnBack reads it to decide whether rewards still need showing,
    /// and LoadStuffList clears it so a reused dialog can start again.
    /// </summary>
    private bool isComposing = false;
    private Action closeEvent;
    /// <summary>
    /// Seconds for the shrink from 1.5 back to 1 in ComposeAnim; enlargeSpeed below is the grow
    /// from 0 to 1.5, and each value is also the wait after its tween.
    /// </summary>
    private float reduceSpeed = 0.15f;
    private float enlargeSpeed = 0.2f;
    private int type = 100;//对应Stuff基础类型100
    private List<int> subTypes = new List<int>();//点击的子分类
    private List<Dbase> bonusLst = new List<Dbase>();//合成奖励
    private List<StuffItemCtrl> lstItems = new List<StuffItemCtrl>();

    void Awake()
    {
        UICtrlPair data = GetComponent<UICtrlPair>();

        tfContainer = data.GetCtrlComponent<Transform>("tfContainer");
        btnBack = data.GetCtrlComponent<Button>("btnBack");

        btnBack.onClick.AddListener(OnBtnBack);
    }

    public void SetData(List<int> subTypes, Action closeEvent)
    {
        this.subTypes = subTypes;
        this.closeEvent = closeEvent;
        // The grid must exist before the request goes out, because the reply callback replays the
        // merges on lstItems.
        LoadStuffList();
        BeginCompose();
    }

    //使用优化后的合成接口
    private void BeginCompose()
    {
        bonusLst.Clear();
        Dbase dbase = new Dbase();
        dbase.Add("cate", subTypes);
        GameSession.Instance.SendAsyn(3202, dbase, delegate (Dbase res)
        {
            if (!RpcResponseUtil.IsSuccessAll(res))
            {
                SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(RpcResponseUtil.Desc(res));
                // On failure the dialog only hides, and closeEvent is not called on this path.
                gameObject.SetActive(false);//出错就自动关闭Dlg
                return;
            }

            bonusLst = res.QueryList<Dbase>("bonusLst");//存起奖励

            // A coroutine cannot start on an inactive object, so if the player already closed the
            // dialog the rewards are shown at once instead of being replayed.
            if (this == null || !gameObject.activeInHierarchy)//界面已关闭，直接展示奖励
            {
                ShowBonus();
                return;
            }

            StartCoroutine(AutoCompose(subTypes));
			return;
        });
    }

    private void LoadStuffList()
    {
        isComposing = false;
        lstItems.Clear();
        GameObjectUtil.ClearChildren(tfContainer);
        List<Stuff> stufflist = new List<Stuff>();

        // Keeps only unequipped, non-empty stuff whose base type equals type and whose sub-type is
        // in subTypes.
        foreach (Stuff stuff in PlayerMgr.Instance.Player.StuffMgr.Values)
        {
            if (stuff.Used) continue;
            if (stuff.Count == 0) continue;
            if (stuff.stInfo.type != type) continue;
            if (subTypes.IndexOf(stuff.stInfo.sub_type) < 0) continue;
            stufflist.Add(stuff);
        }

        // Sorting puts copies of the same id next to each other, which CanAutoCompose relies on
        // when it checks a contiguous run.
        stufflist.Sort(Sort);

        for (int i = 0; i < stufflist.Count; i++)
        {
            AddItem(stufflist[i]);
        }
    }

    private void AddItem(Stuff st)
    {
        GameObject goItem = DlgMgr.Instance.LoadDlg("Ctrl/StuffItem", tfContainer);
        StuffItemCtrl sic = goItem.GetComponent<StuffItemCtrl>();

        if (sic != null)
        {
            sic.SetData_Ins(st.Token, null);
            lstItems.Add(sic);
        }
    }

    private int Sort(Stuff a, Stuff b)
    {
        // Orders by the configured sort key, then by id; for example two items with sort 3 and ids
        // 7 and 4 come out as 4, 7.
        int sort = a.stInfo.sort.CompareTo(b.stInfo.sort);
        if (sort == 0)
        {
            sort = a.id.CompareTo(b.id);
        }
        return sort;
    }

    //判断这个物品是否能够合成
    private bool CanAutoCompose(List<int> subTypes, int right)
    {
        // Returns true when the item at right can be composed (compose flag 1, a reward item, rank
        // below 5, sub-type selected) and the cost_num items ending at right all share its id.
        int stuffID = lstItems[right].stuffID;
        ItemComposeInfo ico = ConfigMgr.Instance.GetItemComposeInfo(stuffID);
        ItemInfo itemInfo = ConfigMgr.Instance.GetItemInfo(stuffID);
        int left = 0;

        //没有配置该物品合成信息，压根不是可合成物
        if (itemInfo == null || itemInfo.compose != 1) return false;

        //没有合成信息，压根不是可合成物
        if (ico == null || ico.reward_item == 0) return false;

        //高阶不可合成
        if (itemInfo.rank >= 5) return false;

        if (itemInfo == null || subTypes.IndexOf(itemInfo.sub_type) < 0) return false;


        //假设该物品可以合成，但是防止吃自身
        //  假设左坐标左移动奖励品所消耗的数量-1：即left = right - ico.cost_num + 1
        //  则得左坐标的值为： left = right - ico.cost_num +1
        left = right - ico.cost_num + 1;

        //合成物品之后的剩余堆叠会小于0（不能有错误）
        if (left < 0) return false;

        //从左开始一个个查找相同物品（消耗物）
        for (int i = left; i <= right; i++)
        {
            if (lstItems[i].stuffID != stuffID)
            {
                return false;//中间出现不一样（则返回false）
            }
        }
        return true;
    }

    //合成获得可合成物品（需要重新排序物品并且获取新的奖励物品）
    private IEnumerator AutoCompose(List<int> subTypes)
    {
        if (isComposing) yield break;
        isComposing = true;
        // After each merge right is reset to the new count, so the scan restarts from the end of
        // the shrunken list; for example 10 items with cost_num 3 leave 8, and the next check is
        // slot 7.
        int right = lstItems.Count;
        for (right = right - 1; right > 0; right--)
        {
            if (!CanAutoCompose(subTypes, right)) continue;

            //需要保证每一个可合成stuff居中显示
            float height = -lstItems[right].GetComponent<RectTransform>().anchoredPosition.y;
            RectTransform rtf = tfContainer.GetComponent<RectTransform>();
            if (height - rtf.anchoredPosition.y > 925f || height - rtf.anchoredPosition.y < 55f)
            {
                rtf.anchoredPosition = new Vector2(0, height - 925.0f);
            }

            //合成动画
            yield return ComposeAnim(right);

            //合成完获取新的长度
            right = lstItems.Count;
        }

        //播放弹窗
        ShowBonus();

        //执行完才更改
        isComposing = false;

    }

    //合成动画
    private IEnumerator ComposeAnim(int right)
    {
        //先定再动（先判断是不是简单的数量减少）
        int id = lstItems[right].stuffID;
        ItemComposeInfo icInfo = ConfigMgr.Instance.GetItemComposeInfo(id);
        // Same window as in CanAutoCompose: slots left to right are consumed, and slot left
        // becomes the reward.
        int left = right - icInfo.cost_num + 1;

        //闪烁动画
        for (int i = left; i <= right; i++)
        {
            // Tweens are added on first use and reused after that, so repeated merges on one
            // control do not stack components.
            if (lstItems[i].GetComponent<TweenScale>() == null)
            {
                lstItems[i].gameObject.AddComponent<TweenScale>();
            }
            if (lstItems[i].GetComponent<TweenRotation>() == null)
            {
                lstItems[i].gameObject.AddComponent<TweenRotation>();
            }

            //阻止tween自动继续触发Tween缩放动画
            TweenScale ts = lstItems[i].GetComponent<TweenScale>();
            TweenRotation tr = lstItems[i].GetComponent<TweenRotation>();
            // Rocks each item between -8 and 8 degrees, 0.1 s per swing, until its rotation is
            // stopped after the merge.
            tr.enabled = true;
            tr.from = new Vector3(0f, 0f, -8f);
            tr.to = new Vector3(0f, 0f, 8f);
            tr.duration = 0.1f;
            tr.style = UITweener.Style.PingPong;
            tr.RePlay();
        }
        yield return new WaitForSeconds(0.5f);

        //删除右边的
        for (int i = right; i > left; i--)
        {
            // Destroys slots from right down to left+1, so lower indices stay valid while the list
            // shrinks; slot left is kept.
            GameObject.Destroy(lstItems[i].gameObject);
            lstItems.Remove(lstItems[i]);
        }

        //左边的不动，修改数目成修改的图片
        lstItems[left].SetData_Tmp(icInfo.reward_item);

        // Only the kept item's rotation needs stopping, since the others were destroyed.
        lstItems[left].GetComponent<TweenRotation>().enabled = false;//停掉上一个元素的旋转动画
        lstItems[left].gameObject.transform.rotation = Quaternion.identity;//上一个元素的角度设置为0

        //缩放动画
        TweenScale nowTs = lstItems[left].GetComponent<TweenScale>();
        // Pops the reward from nothing up to 1.5 scale, then settles it at 1, so each merge takes
        // about 0.5 + 0.2 + 0.15 = 0.85 s.
        nowTs.from = Vector3.zero;
        nowTs.to = new Vector3(1.5f, 1.5f, 1.5f);
        nowTs.duration = enlargeSpeed;
        nowTs.RePlay();
        yield return new WaitForSeconds(enlargeSpeed);

        nowTs.from = new Vector3(1.5f, 1.5f, 1.5f);
        nowTs.to = Vector3.one;
        nowTs.duration = reduceSpeed;
        nowTs.RePlay();
        yield return new WaitForSeconds(reduceSpeed);
    }

    //合成完展示合成奖励
    private void ShowBonus()
    {
        // An empty reward list shows nothing.
        if (bonusLst.Count > 0)
        {
            SingleInstance<MsgBoxMgr>.Instance.ShowTipMessage(bnRewardHelper.GetRewardStr(bonusLst));
        }
    }

    //关闭按钮
    private void OnBtnBack()
    {
        // Closing mid-replay stops the animation but still shows the rewards from the server
        // reply.
        if (isComposing)//合成还没完
        {
            ShowBonus();
            StopAllCoroutines();
        }
        gameObject.SetActive(false);
        if (closeEvent == null)
            return;
        closeEvent();
    }
}
