using UnityEngine;

/// <summary>
/// Removes its own object once its alpha tween ends, so the fading score never needs manual
/// cleanup.
/// </summary>
public class GSScoreDestroy : MonoBehaviour
{
	private TweenAlpha scoreTween;
	// Use this for initialization
	void Start()
	{
		scoreTween = GetComponent<TweenAlpha>();
		scoreTween.SetOnFinished(TweenFinish);
	}
	
	// Update is called once per frame
	void Update()
	{
	}
	
	private void TweenFinish()
	{
		DestroyObject(gameObject);
	}
}
