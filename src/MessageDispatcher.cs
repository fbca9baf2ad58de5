/*
 * Routes incoming server messages by id. One executor per id handles the message, and any number
 * of hooks per id run after it. ProcessCommand serves messages from NetworkBehaviour, while
 * GameSession calls CallHook directly after a queued request is answered.
 */
using System;
using System.Collections.Generic;
using Swift;
using Swift.Lib;

public class MessageDispatcher
{
    public delegate void MessageExecutor(ushort msgNo,Dbase args);

    public delegate void MessageHook(ushort msgNo);

    public static Dictionary<ushort, MessageExecutor> executors = new Dictionary<ushort, MessageExecutor>();
    public static Dictionary<ushort, List<MessageHook>> hooks = new Dictionary<ushort, List<MessageHook>>();


    /// <summary>
    /// Each hook runs in its own try block, so one failing hook does not stop the rest.
    /// </summary>
    public static void CallHook(ushort msgNo)
    {
        List<MessageHook> tmp = null;
        if (hooks.TryGetValue(msgNo, out tmp))
        {
            for (var i = 0; i < tmp.Count; i++ )
            {
                try
                {
                    tmp[i](msgNo);
                }
                catch (Exception ex)
                {
                    LogManager.Instance.Exception(ex);
                }
            }
        }
    }


    /// <summary>
    /// Hooks run even when no executor is registered or the executor throws.
    /// </summary>
    public static void ProcessCommand(ushort msgNo, Dbase args)
    {
        try
        {
            MessageExecutor callback = null;
            if (executors.TryGetValue(msgNo, out callback))
            {
                callback(msgNo, args);
            }
            else
            {
                LogManager.Instance.Error("have no register msg:" + msgNo);
            }
        }
        catch (Exception ex)
        {
            LogManager.Instance.Exception(ex);
        }
        CallHook(msgNo);
    }

    public static void RegisterCallback(ushort msgNo, MessageExecutor executor)
    {
        executors[msgNo] = executor;
    }

    /// <summary>
    /// Lists are created on first use, and a delegate already in the list is not added twice.
    /// </summary>
    public static void RegisterHook(ushort msgNo, MessageHook hook)
    {
        List<MessageHook> tmp = null;
        if (!hooks.TryGetValue(msgNo, out tmp))
        {
            var items = new List<MessageHook>();
            hooks[msgNo] = items;
            tmp = items;
        }
        if (!tmp.Contains(hook))
        {
            tmp.Add(hook);
        }
    }

    /// <summary>
    /// Removes whatever executor is stored for the id; the executor argument is not compared.
    /// </summary>
    public static void UnregisterCallback(ushort msgNo, MessageExecutor executor)
    {
        executors.Remove(msgNo);
    }

    /// <summary>
    /// An emptied list is removed from the table.
    /// </summary>
    public static void UnregisterHook(ushort msgNo, MessageHook hook)
    {
        List<MessageHook> tmp = null;
        if (!hooks.TryGetValue(msgNo, out tmp))
        {
            return;
        }
        if (tmp.Contains(hook))
        {
            tmp.Remove(hook);
            if (tmp.Count == 0)
            {
                hooks.Remove(msgNo);
            }
        }
    }

}
