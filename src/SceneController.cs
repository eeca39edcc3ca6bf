using UnityEngine;

/// <summary>
/// Scene object that the goal and transition scripts hold a reference to; it has no members of
/// its own.
/// </summary>
public class SceneController : MonoBehaviour
{
}
