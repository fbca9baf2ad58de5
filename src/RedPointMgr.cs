/*
 * Owns one checker per configured red point and pushes each result onto the registered dialogs.
 * Init builds the checkers from config and uses a subclass found by name when one exists. It then
 * subscribes to player profile fields and to player-data sync, so data changes rerun the matching
 * checks. Perform runs a checker, and SetComp toggles the point at its configured child path
 * inside the dialog registered under the point's prefab name. Dialogs must call Register before
 * their points can show, and Init must run after the player is loaded because it reads
 * PlayerMgr.Instance.Player.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using Swift.Lib;
using Game.Config;
using DraroTia;
using Swift;
using UnityEngine;

public class RedPointMgr : IRedPointMgr
{
    #region foundamental member definition of singleton module

    public static RedPointMgr Instance = new RedPointMgr();

    #endregion

    /// <summary>
    /// 虽然检测流程统一、明确，但是检测内容却五花八门，
    /// 显然不能写在同一个方法里
    /// 
    /// C#反射的能力真是强大啊~
    /// </summary>
    private Dictionary<int, RedPointChecker> dicCheckList;

    /// <summary>
    /// Maps a prefab name to the live root transform of that dialog; SetComp only reaches dialogs
    /// stored here.
    /// </summary>
    private Dictionary<string, Transform> dicDialogs;

    public RedPointMgr()
    { }

    public void Init()
    {
        dicDialogs = new Dictionary<string, Transform>();
        dicCheckList = new Dictionary<int, RedPointChecker>();

        Dictionary<int, RedPointInfo> dic = ConfigMgr.Instance.GetRedPointInfos();
        string checkerName = string.Empty;

        // 构造种种定制化的检测器
        foreach (int rpid in dic.Keys)
        {
            // For example, rpid 501 gives "RedPointChecker501". Type.GetType with a bare name
            // searches the calling assembly, so a custom checker must be a global-namespace type
            // there. Otherwise the base checker, which lights on any lit sub_id, is used.
            checkerName = string.Format("RedPointChecker{0}", rpid);
            Type type = Type.GetType(checkerName);
            RedPointChecker rc;

            if (type == null)
            {
                rc = new RedPointChecker(rpid);
            }
            else
            { 
                // 以下代码是通过反射去实例化一个指定的类
                ConstructorInfo ci = type.GetConstructor(new Type[] { typeof(int) });
                // The subclass must declare a public constructor that takes one int, the same
                // shape as the base constructor.
                rc = ci.Invoke(new object[] { rpid }) as RedPointChecker;
            }

            // Set before any check runs, because the base DoCheck resolves its sub points through
            // mgr.
            rc.mgr = this;
            dicCheckList.Add(rpid, rc);
        }

        //主角数据修改
        PlayerMgr.Instance.Player.Profile.AddListener("neili", OnChanged_Practice);     //内力
        PlayerMgr.Instance.Player.Profile.AddListener("nlexp", OnChanged_Practice);     //每日可占悟内力
        PlayerMgr.Instance.Player.Profile.AddListener("fytimes", OnChanged_Practice);   //武道资质点
        PlayerMgr.Instance.Player.Profile.AddListener("txtimes", OnChanged_Practice);   //武道潜能点

        PlayerMgr.Instance.Player.GrowProfile.AddListener("gf", OnChanged_Practice);    //武学经验点
        PlayerMgr.Instance.Player.GrowProfile.AddListener("gfp", OnChanged_Practice);   //武学专精经验点

        PlayerMgr.Instance.Player.Profile.AddListener("sign", OnChanged_Practice);      //签到

        PlayerMgr.Instance.Player.Profile.AddListener("task", OnChanged_Practice);

        PlayerMgr.Instance.Player.GrowProfile.AddListener("eplist", OnChanged_Practice);    //装备强化红点更新：装备孔位升级
        PlayerMgr.Instance.Player.Profile.AddListener("fglmt", OnChanged_Practice);    //装备强化红点更新：解锁新格子
        PlayerMgr.Instance.Player.Profile.AddListener("fatigue", OnChanged_Practice);    //练功房体力红点
        PlayerMgr.Instance.Player.Profile.AddListener("course", OnChanged_Practice);    //游历
        PlayerMgr.Instance.Player.Profile.AddListener("money", OnChanged_Practice);    //货币，建造红点
        PlayerMgr.Instance.Player.GrowProfile.AddListener("skf", OnChanged_Practice);  //武功秘籍
        PlayerMgr.Instance.Player.Profile.AddListener("lmrt", OnChanged_Bishi);       //切磋刷新次数
        PlayerMgr.Instance.Player.Profile.AddListener("afklgt", OnChanged_Bishi);       //切磋可挂机次数

        PlayerMgr.Instance.Player.Profile.AddListener("age", OnAgeChanged);   //年龄变化对应的红点

        //市集刷新
        PlayerMgr.Instance.Player.Profile.AddListener("cls", OnChanged_Shop);
        PlayerMgr.Instance.Player.StatisticProfile.AddListener("33", OnChanged_Shop);
        PlayerMgr.Instance.Player.StatisticProfile.AddListener("44", OnChanged_Shop);

        IDirtyObject.RegisterSyncRoutine(EmDBSyncType.T_PLAYER_DATA, Guid.NewGuid().ToString(), OnSyncPlayerData); // 玩家投递数据
    }

    public void Register(string prefabName, Transform ts)
    {
        if (dicDialogs.ContainsKey(prefabName))
        {
            // A dialog opened again replaces the stored transform, so points target its newest
            // instance.
            dicDialogs[prefabName] = ts;
        }
        else
        {
            dicDialogs.Add(prefabName, ts);
        }
    }

    public void UnRegister(string prefabName)
    {
        if (dicDialogs.ContainsKey(prefabName))
        {
            dicDialogs.Remove(prefabName);
        }
    }

    public bool Perform(int id, Dbase db = null)
    {
        try
        {
            var checker = GetChecker(id);
            if (checker != null)
            {
                // The result is pushed to the UI before returning. A checker that throws is logged
                // and treated as unlit, and its point is left as it was.
                bool res = checker.DoCheck(db);
                this.SetComp(checker.info, res);
                return res;
            }
            return false;
        }
        catch (Exception e)
        {
            LogHelper.LogError(e.Message);
            return false;
        }
    }

    public bool Perform(string prefabName, Dbase db = null)
    {
        bool result = false;
        // Does not stop at the first lit point: every point on the dialog is refreshed, and the
        // return value is true if any of them is lit.
        foreach (var kv in dicCheckList)
        {
            if (kv.Value.info.prefabs.Equals(prefabName))
            {
                if (Perform(kv.Key, db)) result = true;
            }
        }
        return result;
    }

    public void HideRedPoint(int id)
    {
    }

    public void SetComp(RedPointInfo info, bool active)
    {
        // Points with no prefab name change no UI; their checkers still return results to Perform
        // and to parent checkers.
        if (string.IsNullOrEmpty(info.prefabs))
        { return; }

        if (dicDialogs.ContainsKey(info.prefabs))
        {
            // info.position is a child path under the dialog root; dev_x and dev_y become the
            // anchored offset when the point is first created.
            Transform ts = dicDialogs[info.prefabs].Find(info.position);
            if (ts != null)
            {
                RedPointHelper.Instance.SetRedPointActive(ts, active, new Vector2((float)info.dev_x,(float)info.dev_y));
            }
        }
    }

    public RedPointChecker GetChecker(int id)
    {
        if (dicCheckList.ContainsKey(id))
        {
            return dicCheckList[id];
        }

        return null;
    }

    /*
     *          以下， 处理数据变化引起的红点检测
     */

    /// <summary>
    /// 处理主角参悟相关红点检测
    /// </summary>
    private void OnChanged_Practice(object oldval, object newval)
    {
        // Refreshes every point placed on DlgPractice, then points 3 and 4 by id, whatever dialog
        // those two sit on.
        Perform("DlgPractice", null);
        Perform(3, null);
        Perform(4, null);
    }

    /// <summary>
    /// 处理主角比试相关红点检测
    /// </summary>
    private void OnChanged_Bishi(object oldval, object newval)
    {
        Perform(4, null);
    }

    /// <summary>
    /// 处理市集相关相关红点检测
    /// </summary>
    private void OnChanged_Shop(object oldval, object newval)
    {
        Perform("ShopDlg", null);
        Perform(2, null);
    }

    private void OnAgeChanged(object oldval, object newval)
    {
        // newval must be a boxed int or the cast throws. Checks rerun only while the new age is at
        // most 18, so a change from 18 to 19 refreshes nothing.
        if ((int)newval <= 18)
        {
            Perform("MainDlg", null);
            Perform(3, null);
        }
    }

    /// <summary>
    /// 脏数据处理
    /// </summary>
    /// <param name="d"></param>
    /// <param name="db"></param>
    /// <param name="dirtyFields"></param>
    private void OnSyncPlayerData(IDirtyObject d, Dbase db, Dbase dirtyFields)
    {
        // Dispatches on the kind of synced object: a hero change always rechecks point 1, while a
        // skill change does so only when its token field changed.
        if (d == null) return;

        try
        {
            if (d is Hero)
            {
                Perform(1, null);
            }
            else if (d is Skill)
            {
                if (dirtyFields.ContainsKey("token"))
                {
                    Perform(1, null);
                    Perform(302, null);
                }
            }
            else if (d is Stuff)
            {
                // Looks the item up again by index to get the player's current record; a null
                // result ends handling.
                Stuff sf = (Stuff)PlayerMgr.Instance.Player.StuffMgr.Query(((Stuff)d).Index);
                if (sf == null)
                {
                    return;
                }

                // Usable items other than ids 7 and 8 refresh the item point, and so does every
                // item of type 100, whether usable or not.
                if (sf.id != 7 && sf.id != 8 && sf.CanUse() == true)
                {
                    Perform(RedPointType.Stuff, null);
                }
                else if (sf.stInfo.type == 100)
                {
                    Perform(RedPointType.Stuff, null);
                }

                // On a token change, type 100 items also recheck point 1 and type 6 items recheck
                // point 301; other types trigger nothing more.
                if (dirtyFields.ContainsKey("token"))
                {
                    if (sf.stInfo.type == 100)
                    {
                        Perform(1, null);
                    }
                    else if (sf.stInfo.type == 6)
                    {
                        Perform(301, null);
                    }
                }
            }
        }
        catch (Exception e)
        {
            LogHelper.LogError(e.Message);
        }
    }
}
