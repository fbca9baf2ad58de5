public class SyncConst {
	public const int PLAYER = 0; //操作方为玩家
	public const int SERVER = 1; //操作方为服务器
}
