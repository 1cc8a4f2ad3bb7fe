using UnityEngine;

/// <summary>
/// Replays the tweens of a header counter each time it is shown; UIMainCommon also calls
/// OnEnable by hand when the header is already on screen.
/// </summary>
public class UITransition : MonoBehaviour
{
    public void OnEnable()
    {
        foreach (UITweener tween in GetComponentsInChildren<UITweener>())
        {
            tween.ResetToBeginning();
            tween.PlayForward();
        }
    }
}
