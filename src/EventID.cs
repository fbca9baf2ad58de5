/*
 * Holds string constants used as event keys, each equal to its field name, so senders and
 * listeners match on one spelling.
 */
using UnityEngine;

public class EventID
{
    public const string TimeStep = "TimeStep";
    public const string OpenHeroDlg = "OpenHeroDlg";
    public const string RedPointRead = "RedPointRead";
    public const string OnSyncHeroData = "OnSyncHeroData";
    public const string RefreshSign = "RefreshSign";
    public const string RefreshSignPoint = "RefreshSignPoint";
    /// <summary>
    /// Showing and hiding the top bar use two separate keys, not one key with a flag.
    /// </summary>
    public const string ShowMainTopBar = "ShowMainTopBar";
    public const string HideMainTopBar = "HideMainTopBar";
}
