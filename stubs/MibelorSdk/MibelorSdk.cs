/*
 * Stand-in for the platform SDK (MibelorSdk: sign-in, payment, device info, attribution reports).
 * Sign-in answers at once for this device: {"status":"1","userId":<device id>,"token":<token>}.
 * Device info and properties are answered plainly from SystemInfo. Payment always answers
 * unpaid; nothing here can make it pay. Reports (Start, EventReport) are only logged.
 * Platform pages (account centre, help, store review, web view) have nothing to show.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class MibelorSdk
{
    public static MibelorSdk Instance = new MibelorSdk();

    protected Action<string> LoginEvent;
    protected Action<string> LogoutEvent;
    protected Action<string> PayEvent;
    protected Action<string> QuitEvent;

    private static string Json(Dictionary<string, string> values)
    {
        return JsonConvert.SerializeObject(values);
    }

    public virtual void Init()
    {
    }

    public virtual void InitWithZoneId(string zoneId)
    {
    }

    public virtual void InitWithBlock()
    {
    }

    public virtual void Login(Action<string> loginEvent)
    {
        LoginEvent = loginEvent;
        string userId = SystemInfo.deviceUniqueIdentifier;
        LoginEvent(Json(new Dictionary<string, string>
        {
            { "status", "1" },
            { "userId", userId },
            { "token", "local-" + userId },
        }));
    }

    public virtual void Activate(Action<string> loginEvent)
    {
        Login(loginEvent);
    }

    public virtual void Pay(string data, Action<string> payEvent)
    {
        PayEvent = payEvent;
        PayEvent(Json(new Dictionary<string, string> { { "status", "0" }, { "msg", "unpaid" } }));
    }

    public virtual void Logout(Action<string> logoutEvent)
    {
        LogoutEvent = logoutEvent;
        LogoutEvent(Json(new Dictionary<string, string> { { "status", "1" } }));
    }

    public virtual void Quit(Action<string> quitEvent)
    {
        QuitEvent = quitEvent;
    }

    public virtual void AccountCenter()
    {
    }

    public virtual void SwitchAccount()
    {
    }

    public virtual void SwitchAccountWithType(string type)
    {
    }

    public virtual void Helper()
    {
    }

    public virtual void ShowHelpPage()
    {
    }

    public virtual void ShowStoreReview()
    {
    }

    public virtual void ShowWebView(string param)
    {
    }

    // "1": device info as a JSON object; other kinds: an empty string.
    public virtual string GetDeviceInfo(string encode)
    {
        if (encode != "1")
        {
            return string.Empty;
        }
        return Json(new Dictionary<string, string>
        {
            { "deviceId", SystemInfo.deviceUniqueIdentifier },
            { "model", SystemInfo.deviceModel },
            { "os", SystemInfo.operatingSystem },
        });
    }

    public virtual string GetPhoneBindMessage()
    {
        return string.Empty;
    }

    public virtual string GetProperties(PropEnum prop)
    {
        switch (prop)
        {
            case PropEnum.channelType:
                return Global.Chanel;
            case PropEnum.osVer:
                return SystemInfo.operatingSystem;
            case PropEnum.terminInfo:
                return SystemInfo.deviceModel;
            default:
                return string.Empty;
        }
    }

    public virtual void Start(string plugName, string param, string callback)
    {
        LogHelper.Log("MibelorSdk.Start " + plugName, param);
    }

    public virtual void EventReport(string plugName, string eventKey, string eventValue)
    {
        LogHelper.Log("MibelorSdk.EventReport " + plugName + " " + eventKey, eventValue);
    }
}
