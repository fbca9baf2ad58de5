/*
 * Logs a message and writes it into up to two UI Text objects found by scene name, so the message
 * shows on screen wherever either object exists.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

internal class DebugUtil
{
    public static void ShowMsg(string data)
    {
        Debug.Log("LoginCallback success1 : " + data);

        try
        {
            // When no object has this name, Find yields null and GetComponent throws; the catch
            // turns that into a log line, and the second text is still tried.
            Text showText = GameObject.Find("showMsgText").GetComponent<Text>();
            Debug.Log(showText);
            if (showText != null)
            {
                showText.text = data;
            }
        }
        catch
        {
            Debug.Log("showText exception " + data);
        }

        try
        {
            Text showText2 = GameObject.Find("showMsgText2").GetComponent<Text>();
            Debug.Log(showText2);
            if (showText2 != null)
            {
                showText2.text = data;
            }
        }
        catch
        {
            Debug.Log("show2Text exception " + data);
        }
    }
}
