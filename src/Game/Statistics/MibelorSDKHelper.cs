/*
 * Wraps calls to the MibelorSdk singleton for account, privacy and event reporting. The reporting
 * methods build a Dbase of key/value pairs, turn it into a string with ToString, and pass it to
 * Start or EventReport. Register and Pay catch any exception, log its message and return false.
 * The other methods let exceptions propagate to the caller. GetSDKInfo builds a device-and-channel
 * description for the caller.
 */
using System;
using Swift.Lib;
using UnityEngine;

namespace Game.Statistics
{
    public static class MibelorSDKHelper
    {
        /// <summary>
        /// 首次付费： 大于30元
        /// </summary>
        public const int Chanel_Pay = 1;
        /// <summary>  
        /// 首次大额付费： 大于等于100元
        /// </summary>
        public const int Chanel_PayDoublePrice = 2;
        /// <summary>
        /// 加密新增付费渠道 -- 留存日
        /// </summary>
        public const int Chanel_RetainDoublePrice = 3;

        /// <summary>
        /// 注册
        /// </summary>
        /// <remarks>type参数为"register"</remarks>
        /// <returns></returns>
        public static bool Register()
        {
            // True only means Start returned without throwing; it does not carry the SDK's own
            // result.
            try
            {
                Dbase eventData = new Dbase();
                eventData.Add("type", "register");
                MibelorSdk.Instance.Start("TouTiaoReport", eventData.ToString(), null);
                return true;
            }
            catch (Exception e)
            {
                LogHelper.LogError(e.Message);
                return false;
            }
        }

        /// <summary>
        /// 充值下单
        /// </summary>
        /// <remarks>type参数为"pay"</remarks>
        /// <returns></returns>
        public static bool Pay()
        {
            try
            {
                Dbase eventData = new Dbase();
                eventData.Add("type", "pay");
                eventData.Add("money", 3000);
                eventData.Add("mibelorNo", "202930992388948973988");
                eventData.Add("productName", "人参");
                eventData.Add("productId", "com.mibelor.pid");
                eventData.Add("count", 1);
                eventData.Add("payChannel", 2);
                MibelorSdk.Instance.Start("TouTiaoReport", eventData.ToString(), null);
                return true;
            }
            catch (Exception e)
            {
                LogHelper.LogError(e.Message);
                return false;
            }
        }

        public static Dbase GetSDKInfo()
        {
            Dbase eventData = new Dbase();
            eventData.Add("platform", "android");

            //获取设备信息
            string devicesInfo = MibelorSdk.Instance.GetDeviceInfo("1");
            // The "1" device info is merged into the payload's own fields through ImportJson,
            // while the "5" result below is stored whole as one string under "extend".
            eventData.ImportJson(devicesInfo);

            //扩展 
            devicesInfo = MibelorSdk.Instance.GetDeviceInfo("5");
            eventData.Add("extend", devicesInfo);

            //获取推广媒体
            string mediaInfo = MibelorSdk.Instance.GetProperties(PropEnum.media);
            eventData.Add("media", mediaInfo);

            //ver 渠道的客户端版本号
            eventData.Add("ver", UnityEngine.Application.version);
     
     
            // The full payload, including the device info, is written to the log on every call.
            LogHelper.Log("GetSDKInfo----" + eventData.ToString());

            return eventData;
        }

        public static void Login(Action<string> callback)
        {
            // The callback is handed straight to the SDK; when and with what string it is called
            // is up to the SDK.
            MibelorSdk.Instance.Login(callback);
        }

        public static void UserCenter()
        {
            MibelorSdk.Instance.AccountCenter();
        }

        public static void Privacy()
        {
            // Opens the SDK's "Privacy" action with empty parameter and extra strings.
            MibelorSdk.Instance.Start("Privacy", String.Empty, String.Empty);
        }

        public static void ReportRegister(string userId)
        {
            Dbase eventData = new Dbase();
            eventData.Add("userId", userId);
            // The three Report methods send type "2", "3" and "4" with distinct event names, all
            // under the "AF" channel.
            eventData.Add("type", "2");
            MibelorSdk.Instance.EventReport("AF", "7quuae,Install", eventData.ToString());
        }

        public static void ReportCreateRole(string userId, string nickname)
        {
            Dbase eventData = new Dbase();
            eventData.Add("userId", userId);
            // The user id also serves as the role id, here and in ReportLogin.
            eventData.Add("roleId", userId);
            eventData.Add("roleName", nickname);
            eventData.Add("serverId", "1");
            eventData.Add("serverName", "Sail");
            eventData.Add("type", "3");
            MibelorSdk.Instance.EventReport("AF", "kifo2o,Character", eventData.ToString());
        }

        public static void ReportLogin(string userId, string loginMode, string nickname, string age)
        {
            Dbase eventData = new Dbase();
            eventData.Add("userId", userId);
            eventData.Add("loginMode", loginMode);
            eventData.Add("loginType", "1");
            eventData.Add("newAccount", "1");
            eventData.Add("creditAccount", "0");
            eventData.Add("roleName", nickname);
            eventData.Add("roleId", userId);
            // The age argument is sent as roleLevel; loginType, newAccount and creditAccount are
            // the same on every call.
            eventData.Add("roleLevel", age);
            eventData.Add("serverName", "Sail");
            eventData.Add("serverId", "1");
            eventData.Add("type", "4");
            MibelorSdk.Instance.EventReport("AF", "tuqvwd,Login", eventData.ToString());
        }
    }

}
