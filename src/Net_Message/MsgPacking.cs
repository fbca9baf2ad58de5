/*
 * Builds outgoing network messages and hands them to MsgManager: the login message carries its
 * four arguments as the keys of a JSON object body, and the test message carries an empty body.
 */
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Net_Message
{
    public class MsgPacking
    {
        public static void UserLogin(string username, string clientver, int prover, int score)
        {
            JObject jData = new JObject();
            jData.Add("username", username);
            jData.Add("clientver", clientver);
            jData.Add("prover", prover);
            jData.Add("score", score);

            MsgManager.Instance.SendMessage(eMsgHeadDefine.msgLogin, jData.ToString());
        }

        public static void Test()
        {
            MsgManager.Instance.SendMessage(eMsgHeadDefine.msgTest, string.Empty);
        }
    }
}
