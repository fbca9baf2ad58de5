/// <summary>
/// Device and channel property keys, numbered implicitly from channelType 0 to exitGame 7.
/// </summary>
public enum PropEnum
{
	channelType,
	game,
	mac,
	imei,
	osVer,
	terminInfo,
	media,
	exitGame
}
