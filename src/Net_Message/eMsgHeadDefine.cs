/*
 * Message IDs run from 0 to 7 in order, then 900 to 905 for chat and emoji messages, followed by
 * 999 and 1000.
 */
namespace Net_Message
{
	public enum eMsgHeadDefine
	{
		msgNone,
		msgLogin,
		msgLogin_Rtn,
		msgLottery,
		msgLottery_Rtn,
		msgLottery10,
		msgLottery10_Rtn,
		msgBattle = 7,
		msgChating = 900,
		msgChating_Return,
		msgSystemChating,
		msgEmoji = 903,
		msgEmoji_Broadcast,
		msgEmoji_Confirm,
		msgError = 999,
		msgTest = 1000
	}
}
