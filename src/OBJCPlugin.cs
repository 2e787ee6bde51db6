using UnityEngine;

/// <summary>
/// Provides native device functionality.
/// </summary>
public class OBJCPlugin {
	/// <summary>
	/// Play the how-to movie fullscreen.
	/// </summary>
    public static void PlayVideo(string filename) {
        // The movie plays only on Android and does nothing elsewhere.
        if (Application.platform == RuntimePlatform.Android) {
            iPhoneUtils.PlayMovie("howto.mp4", Color.black, iPhoneMovieControlMode.CancelOnTouch, iPhoneMovieScalingMode.Fill);
        }
    }
	
	/// <summary>
	/// Load the app's web page.
	/// </summary>
	public static void GotoWebsite() {
		Application.OpenURL("http://studio.example/app/warp");
	}
	
	/// <summary>
	/// Get app version.
	/// </summary>
	/// <returns>
	/// Returns version identifier.
	/// </returns>
	public static string AppVersion() {
        // Both branches log the same message and return "1.0", so the result never depends on
        // platform.
        if (Application.platform == RuntimePlatform.Android) {
			Debug.Log ("Unable to get app version, Cocoa plugin needed.");
			return "1.0";
		} else {
			Debug.Log ("Unable to get app version, Cocoa plugin needed.");
			return "1.0"; }
	}
	
	public static bool IsMusicPlaying () {
        // The result is always false, because the platform check is combined with a constant
        // false.
        return Application.platform == RuntimePlatform.Android && false;
	}
}
