using UnityEngine;

/// <summary>
/// Marks the planet's cloud layer: GameController finds it by this type and tints its material.
/// </summary>
[System.Serializable]
public class Clouds : MonoBehaviour
{
}
