/// <summary>
/// Holds old and new integer sizes plus a center offset pair.
/// </summary>
public class CartoonInfo
{
	public int oldWidth, oldHeight;
	public int newWidth, newHeight;
	public int centerDeltaX, centerDeltaY;
}
