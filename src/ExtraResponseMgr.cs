/*
 * Applies the extra data that a reply (`extraResponse` items) or an ExtraPush carries:
 * {id: ExtraResponseIds.RefreshSimpleData, data: {rKey, rInfo[, rC]}} or
 * {id: ExtraResponseIds.RefreshMultiData, data: [{rKey, rInfo[, rC]}, ...]}.
 */
using DraroTia;
using Swift.Lib;

public class ExtraResponseMgr
{
    public static ExtraResponseMgr Instance = new ExtraResponseMgr();

    public void ProcessExtraResponse(PlayerData player, Dbase extra)
    {
        switch (extra.QueryInt("id"))
        {
            case ExtraResponseIds.RefreshSimpleData:
                player.Refresh(extra.QueryDbase("data"));
                break;
            case ExtraResponseIds.RefreshMultiData:
                player.Refresh(extra.QueryDbaseArray("data"));
                break;
            default:
                LogHelper.LogError("unknown extra response: " + extra);
                break;
        }
    }
}
