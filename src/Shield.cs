using UnityEngine;

/// <summary>
/// Raised over the planet by a tap once charged. It destroys the asteroids that hit it (they count
/// themselves in asteroidsDestroyed) and goes when its life is over.
/// </summary>
[System.Serializable]
public class Shield : MonoBehaviour
{
	public int asteroidsDestroyed = 0;
	
	/// <summary>
	/// Seconds of play, set on the prefab.
	/// </summary>
	public float life;
	
	public void Start ()
	{
		SoundManager.getInstance().playSFXClip(SoundManager.SHIELD_ACTIVATE, 1, 1, gameObject);
	}
	
	public void Update ()
	{
		life -= Time.deltaTime;
		if (life > 0) return;
		
		GameplayStatistics.shieldDied(asteroidsDestroyed);
		Destroy(gameObject);
	}
}
