/*
 * Replaces the system cursor with cursorTexture once at Start, using the hotspot and cursor mode
 * set in the inspector.
 */
using UnityEngine;

public class CustomCursor : OgreBehaviour {

    public Texture2D cursorTexture;
    public CursorMode cursorMode = CursorMode.Auto;
    public Vector2 hotSpot = Vector2.zero;

    void Start()
    {
        Cursor.SetCursor(cursorTexture, hotSpot, cursorMode);
    }

}
