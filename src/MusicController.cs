using UnityEngine;

/// <summary>
/// Container for the level's music, found by the goal scripts; it has no members of its own.
/// </summary>
public class MusicController : MonoBehaviour
{
}
