/*
 * Implements the SDK facade for iOS by forwarding each call to native functions linked into the
 * app through __Internal. Calls that answer back first store the caller's callback in LoginEvent,
 * PayEvent, LogoutEvent or QuitEvent, and only then start the native call. Each kind holds one
 * callback, so a new call replaces any callback still waiting. Methods that return strings pass
 * back whatever the native function returns.
 */
using System;
using UnityEngine;
using System.Runtime.InteropServices;

public class MibelorSdkIos : MibelorSdk
{
    /// <summary>
    /// __Internal binds to symbols statically linked into the iOS player binary rather than to a
    /// separately loaded library.
    /// </summary>
    [DllImport("__Internal")] static extern void SdkInit();
    override public void Init()
    {
        SdkInit();
    }

    [DllImport("__Internal")] static extern void SdkInitWithZoneId(string zoneId);
    override public void InitWithZoneId(string zoneId)
    {
        SdkInitWithZoneId(zoneId);
    }

    [DllImport("__Internal")] static extern void SdkInitWithBlock();
    override public void InitWithBlock(){
        SdkInitWithBlock();
    }

    #region 登陆

    [DllImport("__Internal")] static extern void SdkLogin();

    // 登陆
    override public void Login(Action<string> loginEvent)
    {
        // The callback is stored before SdkLogin runs, so it is already in place when the native
        // side replies.
        LoginEvent = loginEvent;
        SdkLogin();
    }
    #endregion

    #region 支付

    [DllImport("__Internal")] static extern void SdkPay(string data);
    // 充值
    override public void Pay(string data,Action<string> payEvent) {
        PayEvent = payEvent;
        SdkPay(data);
    }

    [DllImport("__Internal")] static extern void SdkAccountCenter();
    override public void AccountCenter() {
        SdkAccountCenter();
    }

    [DllImport("__Internal")] static extern void SdkSwitchAccount();
    // 切换
    override public void SwitchAccount() {
        SdkSwitchAccount();
    }

    [DllImport("__Internal")] static extern void SdkSwitchAccountWithType(string type);
    override public void SwitchAccountWithType(string type) {   
        SdkSwitchAccountWithType(type);
    }

    [DllImport("__Internal")] static extern void SdkLogout();
    // 注销
    override public void Logout(Action<string> logoutEvent) {
        LogoutEvent = logoutEvent;
        SdkLogout();
    }

    /// <summary>
    /// Quit only stores the callback and makes no native call.
    /// </summary>
    override public void Quit(Action<string> quitEvent) {
        QuitEvent = quitEvent;
    }

    #endregion

    #region 官方账号
    [DllImport("__Internal")] static extern void SdkHelper(string data);
    override public void Helper()
    {
        // The native helper takes a string argument, but an empty string is always passed here.
        SdkHelper(string.Empty);
    }

    [DllImport("__Internal")] static extern string SdkGetDeviceInfo(string encode);
    override public string GetDeviceInfo(string encode)
    {
        return SdkGetDeviceInfo(encode);
    }

    [DllImport("__Internal")] static extern string SdkGetPhoneBindMessage();
    override public string GetPhoneBindMessage() {
        return SdkGetPhoneBindMessage();
    }

    [DllImport("__Internal")] static extern void SdkShowHelpPage();
    override public void ShowHelpPage()
    {
        SdkShowHelpPage();
    }
    #endregion


    #region IOS独有

    [DllImport("__Internal")] static extern string SdkGetMac();

    [DllImport("__Internal")] static extern string SdkGetProperties(string data);
    /// <summary>
    /// The enum member's name, not its numeric value, is sent to the native side as the key.
    /// </summary>
    override public string GetProperties(PropEnum prop)
    {
        return SdkGetProperties(prop.ToString());
    }

    [DllImport("__Internal")] static extern void SdkActivate();
    override public void Activate(Action<string> loginEvent)
    {
        // Activate reuses the login callback slot, so it replaces any pending Login handler, and
        // its result goes to the same LoginEvent.
        LoginEvent = loginEvent;
        SdkActivate();
    }

    [DllImport("__Internal")] static extern void SdkShowStoreReview();
    override public void ShowStoreReview()
    {
        SdkShowStoreReview();
    }

    [DllImport("__Internal")] static extern void SdkShowWebView(string param);
    override public void ShowWebView(string param)
    {
        SdkShowWebView(param);
    }

    [DllImport("__Internal")] static extern void SdkStart(string plugName, string param, string callback);
    /// <summary>
    /// This is a generic entry point that passes the plugin name, parameters and callback name
    /// straight to native code without checking them.
    /// </summary>
    override public void Start(string plugName, string param, string callback)
    {
        SdkStart(plugName, param, callback);
    }

    [DllImport("__Internal")] static extern void SdkEventReport(string plugName, string eventKey, string eventValue);
    override public void EventReport(string plugName, string eventKey, string eventValue) {
        SdkEventReport(plugName, eventKey, eventValue);
    }
    #endregion



}
