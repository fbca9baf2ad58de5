/*
 * Stand-in for the TalkingData game analytics SDK (TalkingDataGA, TDGAAccount, AccountType).
 * Nothing is sent or recorded: each call writes one log line. src/TalkingDataGA.cs holds the SDK's
 * other enums.
 */
public static class TalkingDataGA
{
    public static void OnStart(string appId, string channel)
    {
        LogHelper.Log("[TalkingData]", "OnStart " + appId + " " + channel);
    }

    public static void OnEnd()
    {
        LogHelper.Log("[TalkingData]", "OnEnd");
    }
}

public enum AccountType
{
    TYPE1 = (int)TalkingDataProfileType.TYPE1,
}

public class TDGAAccount
{
    private readonly string accountId;

    private TDGAAccount(string accountId)
    {
        this.accountId = accountId;
    }

    public static TDGAAccount SetAccount(string accountId)
    {
        LogHelper.Log("[TalkingData]", "SetAccount " + accountId);
        return new TDGAAccount(accountId);
    }

    public void SetAccountName(string accountName)
    {
        LogHelper.Log("[TalkingData]", accountId + " SetAccountName " + accountName);
    }

    public void SetAccountType(AccountType type)
    {
        LogHelper.Log("[TalkingData]", accountId + " SetAccountType " + type);
    }

    public void SetGameServer(string gameServer)
    {
        LogHelper.Log("[TalkingData]", accountId + " SetGameServer " + gameServer);
    }
}
