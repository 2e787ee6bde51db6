using UnityEngine;

/// <summary>
/// The global object. Every scene carries one, but only the first stays, across scene loads: it
/// loads the statistics and starts the music once, and hands out the fonts for the screen.
/// </summary>
[System.Serializable]
public class GlobalController : MonoBehaviour
{
	private static GlobalController instance;
	
	public Font[] smallFonts;
	public Font[] largeFonts;
	
	public void Awake ()
	{
		if (instance != null) {
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		
		GameplayStatistics.loadFromPrefs();
		SoundManager.getInstance().playMusicClip(SoundManager.MUSIC1);
	}
	
	public static GlobalController getInstance ()
	{
		return instance;
	}
	
	public Font getSmallFont ()
	{
		return smallFonts[GUIRect.isHighResolution() ? 1 : 0];
	}
	
	public Font getBigFont ()
	{
		return largeFonts[GUIRect.isHighResolution() ? 1 : 0];
	}
}
