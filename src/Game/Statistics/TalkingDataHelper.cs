/*
 * Wraps the TalkingDataGA session and account calls behind a singleton. Each method returns at
 * once when Enable is false. Otherwise it starts or ends the analytics session or sets the account
 * with its name, type and server.
 */
namespace Game.Statistics
{
    using Swift;

    public class TalkingDataHelper : SingleInstance<TalkingDataHelper>
    {
        /// <summary>
        /// Checked on each call, so disabling must happen before StartUp.Awake calls StartGame to
        /// suppress the session start.
        /// </summary>
        public bool Enable = true;
        /// <summary>
        /// Private constructor, so outside code cannot create instances with new.
        /// </summary>
        private TalkingDataHelper()
        {
        }

        public void StartGame()
        {
            if (!Enable)
            {
                return;
            }

            //appid,channel
            TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", "自测");
            LogHelper.Log("OnStart调用完毕");
        }
        public void EndGame()
        {
            if (!Enable)
            {
                return;
            }

            TalkingDataGA.OnEnd();
        }
        public void UserLogin(string id, string nickname, int GameServer)
        {
            if (!Enable)
            {
                return;
            }

            TDGAAccount account = TDGAAccount.SetAccount(id);
            account.SetAccountName(nickname);//设置昵称
            account.SetAccountType(AccountType.TYPE1);//所有游戏角色账号类型
            // Concatenating with an empty string turns the server number into the string the SDK
            // call takes.
            account.SetGameServer(GameServer + "");//设置游戏服务器
            LogHelper.Log("UserLogin调用完毕");
        }
    }
}
