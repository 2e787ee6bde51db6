using UnityEngine;

/// <summary>
/// A text's anchor: no width and a line's height around its point, so a button made from it is
/// widened by its user. setupSkin puts the label's font on the style that will draw it.
/// </summary>
public class GUILabel : GUIRect
{
	private Font font;
	private bool isButton;
	
	public GUILabel (float x, float y, Font font, int align, bool isButton) : base(x, y, 0, Screen.height * 0.1f, align)
	{
		this.font = font;
		this.isButton = isButton;
	}
	
	public void setupSkin ()
	{
		if (isButton) GUI.skin.button.font = font;
		else GUI.skin.label.font = font;
	}
}
