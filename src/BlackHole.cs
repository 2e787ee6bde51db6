using UnityEngine;

/// <summary>
/// Dropped by a tap: it grows while its finger stays down, then shrinks away. GameController drops
/// it from its list once its x scale is under 0.1; it removes its own object when it reaches 0.
/// </summary>
[System.Serializable]
public class BlackHole : MonoBehaviour
{
	/// <summary>
	/// The pull reaches this many times the black hole's radius.
	/// </summary>
	public static float blackHoleEffectRadiusCoefficient = 3.0f;
	
	public int finger;
	
	public float growSpeed = 1.0f;
	public float shrinkSpeed = 0.25f;
	public float maxSize = 4.0f;
	
	private bool released = false;
	
	public void Start ()
	{
		SoundManager.getInstance().playSFXClip(SoundManager.BLACKHOLE, 1, 1, gameObject);
	}
	
	public void Update ()
	{
		// Once lifted, the finger's id may come back with a new touch; that one does not count.
		if (!released && !fingerDown()) released = true;
		
		float size = transform.localScale.x + (released ? -shrinkSpeed : growSpeed) * Time.deltaTime;
		size = Mathf.Clamp(size, 0, maxSize);
		transform.localScale = Vector3.one * size;
		
		if (size <= 0) Destroy(gameObject);
	}
	
	private bool fingerDown ()
	{
		foreach (Touch touch in Input.touches) {
			if (touch.fingerId == finger && touch.phase != TouchPhase.Ended && touch.phase != TouchPhase.Canceled) return true;
		}
		return false;
	}
	
	/// <summary>
	/// Position and size, joined by '|'. The finger is gone after a resume, so a loaded black hole
	/// only shrinks.
	/// </summary>
	public string serialise ()
	{
		return Serialise.Vector3ToString(transform.position) + "|" + transform.localScale.x;
	}
	
	public void deserialise (string s)
	{
		string[] parts = s.Split('|');
		transform.position = Serialise.Vector3FromString(parts[0]);
		transform.localScale = Vector3.one * float.Parse(parts[1]);
		released = true;
	}
}
