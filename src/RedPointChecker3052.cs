/*
 * Flags when function 305 is active and some slot of the profile's TaskList holds 1 while the task
 * info looked up by that slot's index has task_type 3.
 */
using UnityEngine;
using DraroTia;
using Swift.Lib;
public class RedPointChecker3052 : RedPointChecker
{
    public RedPointChecker3052(int rpid) : base(rpid)
    {

    }

    public override bool DoCheck(Dbase db)
    {
        if (!FuncActivateMgr.Instance.CheckFuncActive(305))
            return false;

        Game.Config.TaskInfo info = null;
        int idx, taskid;
        int[] list = player.Profile.TaskList;
        for (int i = 0; i < list.Length; ++i)
        {
            idx = i;
            taskid = list[i];
            info = Game.Config.ConfigMgr.Instance.GetTaskInfo(idx);
            // 历练任务
            if (info == null)
                continue;
            if (info.task_type == 3 && taskid == 1)
            {
                return true;
            }

        }
        return false;
    }
}
