/// <summary>
/// Mutable integer rectangle: x and y position with width and height.
/// </summary>
public class AtlasInfo
{
    public int x;
    public int y;
    public int width;
    public int height;
}
