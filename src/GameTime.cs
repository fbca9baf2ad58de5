/*
 * Holds the game server's time zone, handed over by the game-server login reply ("timeZone", an
 * offset in milliseconds, as TimeUtil takes it).
 */
public class GameTime
{
    public static readonly GameTime Instance = new GameTime();

    private long timeZoneOffset;

    public void SetServerTime(string timeZone)
    {
        timeZoneOffset = long.Parse(timeZone);
    }
}
