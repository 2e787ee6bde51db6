using UnityEngine;

/// <summary>
/// A screen rect placed by a point relative to the screen (0..1 each way, y running down) and
/// anchored there by its alignment; its size is in pixels.
/// </summary>
public class GUIRect
{
	public static int ALIGN_CENTER = 0;
	public static int ALIGN_TOP_LEFT = 1;
	public static int ALIGN_TOP_RIGHT = 2;
	public static int ALIGN_BOTTOM_RIGHT = 3;
	
	protected float x;
	protected float y;
	protected float width;
	protected float height;
	protected int align;
	
	public GUIRect (float x, float y, float width, float height, int align)
	{
		this.x = x;
		this.y = y;
		this.width = width;
		this.height = height;
		this.align = align;
	}
	
	public void updateX (float x) { this.x = x; }
	
	public void updateY (float y) { this.y = y; }
	
	public Rect getRect ()
	{
		float left = x * Screen.width;
		float top = y * Screen.height;
		if (align == ALIGN_CENTER) {
			left -= width / 2;
			top -= height / 2;
		} else if (align == ALIGN_TOP_RIGHT) {
			left -= width;
		} else if (align == ALIGN_BOTTOM_RIGHT) {
			left -= width;
			top -= height;
		}
		return new Rect(left, top, width, height);
	}
	
	/// <summary>
	/// Screens of 960 pixels across and more take the second, double-size art and fonts.
	/// </summary>
	public static bool isHighResolution ()
	{
		return Screen.width >= 960;
	}
}
