// Stand-in for 2D Toolkit (Unikron Software): the sprite anchor enum and tk2dCameraAnchor. Not tk2d's code.
using UnityEngine;

public abstract class tk2dBaseSprite : MonoBehaviour
{
    public enum Anchor
    {
        LowerLeft, LowerCenter, LowerRight,
        MiddleLeft, MiddleCenter, MiddleRight,
        UpperLeft, UpperCenter, UpperRight
    }
}

/// <summary>Pins its object to a point of a camera's screen (a corner, an edge middle or the centre)
/// plus an offset in pixels.</summary>
public class tk2dCameraAnchor : MonoBehaviour
{
    [SerializeField] Camera anchorCamera;
    [SerializeField] Vector2 anchorOffsetPixels;
    [SerializeField] tk2dBaseSprite.Anchor anchorPoint = tk2dBaseSprite.Anchor.UpperLeft;

    public Camera AnchorCamera { get { return anchorCamera; } set { anchorCamera = value; } }
    public Vector2 AnchorOffsetPixels { get { return anchorOffsetPixels; } set { anchorOffsetPixels = value; } }
    public tk2dBaseSprite.Anchor AnchorPoint { get { return anchorPoint; } set { anchorPoint = value; } }

    public void ForceUpdateTransform()
    {
        Camera cam = AnchorCamera != null ? AnchorCamera : Camera.main;
        if (cam == null) return;
        int a = (int)AnchorPoint;
        float x = (a % 3) * 0.5f * Screen.width + AnchorOffsetPixels.x;
        float y = (a / 3) * 0.5f * Screen.height + AnchorOffsetPixels.y;
        Vector3 p = cam.ScreenToWorldPoint(new Vector3(x, y, 0f));
        p.z = transform.position.z;
        transform.position = p;
    }
}
