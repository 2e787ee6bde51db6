/*
 * Single shared audio player that loads every clip from Resources at construction and plays music
 * through one AudioSource on the main camera. Sound effects get a fresh AudioSource on the object
 * passed in. Music, effects and vibration switches are read from PlayerPrefs keys pref9, pref8 and
 * pref7 (1 means on) and written back by their setters. Construction adds components to
 * Camera.main, so a main camera must exist when getInstance is first called.
 */
using UnityEngine;

[System.Serializable]
public class SoundManager
{
	private static SoundManager instance;

	private bool playMusic = true;
	private bool playSFX = true;
	private bool playVibrate = true;


	private AudioListener listener;


	private Vector3 listenerPos;
	
	private AudioSource musicSource;

	
	/// <summary>
	/// Each constant is an index into audioClipPaths and audioClips, so its value must match the
	/// position of its path in that array.
	/// </summary>
	public static int MUSIC1 = 0;
	public static int MUSIC2 = 1;
	public static int EXPLOSION = 2;
	public static int SHIELD_ACTIVATE = 3;
	public static int SHIELD_HIT = 4;
	public static int BLACKHOLE = 5;
	public static int FREEZE = 6;
	public static int SHATTER = 7;
	public static int FIRE = 8;
	public static int NEGATIVE = 9;
	public static int HIGHSCORE = 10;
	public static int EXTINGUISH = 11;

	private string[] audioClipPaths =
	{	
		"Music/warp",
		"Music/luciano-etica",
		"SoundFX/rockexplosion",
		"SoundFX/shield",
		"SoundFX/zap2",
		"SoundFX/wobble",
		"SoundFX/freeze",
		"SoundFX/shatter2",
		"SoundFX/fire",
		"SoundFX/negative2",
		"SoundFX/highscore2",
		"SoundFX/extinguish"
		
	};



	/// <summary>
	/// Created lazily on first call; later calls return the same instance.
	/// </summary>
	public static SoundManager getInstance ()
	{

		if (instance == null) instance = new SoundManager();
		return instance;

	}


	public SoundManager () {

		if ( PlayerPrefs.HasKey("pref9") ) playMusic = (PlayerPrefs.GetInt("pref9", 1) == 1);

		// When OBJCPlugin.IsMusicPlaying returns true, music is switched off for this instance
		// without changing the stored preference.
		if (OBJCPlugin.IsMusicPlaying()) playMusic = false;

		if ( PlayerPrefs.HasKey("pref8") ) playSFX = (PlayerPrefs.GetInt("pref8", 1) == 1);
		if ( PlayerPrefs.HasKey("pref7") ) playVibrate = (PlayerPrefs.GetInt("pref7", 1) == 1);

		loadAudioClips();
		setupComponents(Vector3.zero);

	}

	private AudioClip[] audioClips;

	private void loadAudioClips () {

		audioClips = new AudioClip[audioClipPaths.Length];


		for (int i = 0; i<audioClipPaths.Length; i++ ) {
			audioClips[i] = Resources.Load( audioClipPaths[i] ) as AudioClip;
		}
	}


	public virtual void setupComponents(Vector3 listenerPos) {

		this.listenerPos = listenerPos;

		listener = Camera.main.gameObject.AddComponent("AudioListener") as AudioListener;
		
		AudioListener.volume = 1.0f;

		musicSource = Camera.main.gameObject.AddComponent("AudioSource") as AudioSource;
	}

	public virtual void setPlayMusic ( bool on ){
		playMusic = on;

		if (on) {
			PlayerPrefs.SetInt("pref9", 1);
			Debug.Log("PLAY MUSIC");
			// Guards against a missing source and avoids restarting music that is already playing.
			if (musicSource && !musicSource.isPlaying) musicSource.Play();
		}else{
			PlayerPrefs.SetInt("pref9", 0);
			if (musicSource) musicSource.Stop();
		}
	}

	public virtual bool getPlayMusic () {
		return playMusic;
	}

	public virtual void setPlaySFX ( bool on ){
		
		playSFX = on;
		
		if (on) {
			PlayerPrefs.SetInt("pref8", 1);
		}else{
			PlayerPrefs.SetInt("pref8", 0);
		}

	}

	public virtual bool getPlaySFX () {return playSFX;}

	public virtual void setVibrate ( bool on ){
		
		playVibrate = on;

		if (on) {
			PlayerPrefs.SetInt("pref7", 1);
		}else{
			PlayerPrefs.SetInt("pref7", 0);
		}
	}

	public virtual bool getVibrate () {return playVibrate;}

	/// <summary>
	/// Acts only when the requested clip differs from the current one, so asking again for the
	/// playing clip does not restart it.
	/// </summary>
	public virtual void playMusicClip (int index) {

		if ( musicSource.clip != audioClips[index]) {
		musicSource.clip = audioClips[index];
		musicSource.loop = true;
		musicSource.volume = 0.75f;
		musicSource.playOnAwake = false;

		musicSource.Stop();
			
		if (playMusic) musicSource.Play();
		else musicSource.Stop();
		}
	}

	public virtual void setMusicPitch (float pitch){

		// Pitch changes are ignored while music is off, so the source keeps its old pitch.
		if (!playMusic) return;
		musicSource.pitch = pitch;

	}


	/// <summary>
	/// Returns null when effects are off, so callers that use the result must check it. Each call
	/// adds another AudioSource to sourceObject; pitch is clamped to 0.5 to 2.0, so 0.45 plays at
	/// 0.5.
	/// </summary>
	public virtual AudioSource playSFXClip (int index, float pitch, float volume, GameObject sourceObject)
	{
		
		if (!playSFX) return null;

		AudioSource newSource = sourceObject.AddComponent("AudioSource") as AudioSource;
		newSource.clip = audioClips[index];
		newSource.pitch = Mathf.Clamp(pitch, 0.5f, 2.0f);
		newSource.volume = volume;
		newSource.minDistance = 0;
		newSource.maxDistance = 0;

		newSource.Play();

		return newSource;

	}

	public virtual void vibrate(){

		if (playVibrate) iPhoneUtils.Vibrate();
	}
	  	

}
