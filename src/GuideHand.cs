/*
 * Plays the guide arrow's sway animation. When the game is slowed or paused, it uses a coroutine
 * that ignores the time scale.
 */
using UnityEngine;

public class GuideHand : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{
		if(Time.timeScale >= 1)
		{
			gameObject.animation.Play("guideArrowSway");
		}
        else
        {
            StartCoroutine(AnimationPlayIgnoreTimeScale.Play(gameObject.animation, "guideArrowSway"));
        }
	}
}
