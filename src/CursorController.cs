using UnityEngine;

/// <summary>
/// On the main camera: swaps the mouse cursor between the default and the interaction texture
/// for the block and ring scripts.
/// </summary>
public class CursorController : MonoBehaviour
{
    public Texture2D defaultCursor;
    public Texture2D interactionCursor;

    public void setDefaultCursor()
    {
        Cursor.SetCursor(defaultCursor, Vector2.zero, CursorMode.Auto);
    }

    public void setInteractionCursor()
    {
        Cursor.SetCursor(interactionCursor, Vector2.zero, CursorMode.Auto);
    }
}
