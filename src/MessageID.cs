/// <summary>
/// 公告协议号：4501 读取、4504 全部领取、4505 全部删除之间的单封领取与删除
/// </summary>
public enum MessageID
{
    ReceiveNoticeReward = 4502,     //领取公告附件
    DeleteNotice = 4503,            //删除公告
}
