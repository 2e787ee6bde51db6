using UnityEngine;

/// <summary>
/// Marks the home planet: GameController finds it by this type and uses its transform and renderer.
/// </summary>
[System.Serializable]
public class HomePlanet : MonoBehaviour
{
}
