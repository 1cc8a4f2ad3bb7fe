using UnityEngine;

/// <summary>
/// Crosshair parts that Weapon switches between aimed and normal.
/// </summary>
public class FrontSight : MonoBehaviour
{
    public UISprite frontSightGet;
    public UISprite frontSightNormal;
    public TweenScale frontSightGetScale;
}
