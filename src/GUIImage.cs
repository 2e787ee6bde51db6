using UnityEngine;

/// <summary>
/// An image that takes its texture, and so its size, from the pair for the screen's resolution.
/// </summary>
public class GUIImage : GUIRect
{
	private Texture2D texture;
	
	public GUIImage (float x, float y, Texture2D normal, Texture2D highRes, int align) : base(x, y, 0, 0, align)
	{
		texture = isHighResolution() ? highRes : normal;
		width = texture.width;
		height = texture.height;
	}
	
	public Texture2D getTexture () { return texture; }
}
