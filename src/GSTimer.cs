/*
 * Plays a 3-2-1 countdown built from three scale tweens whose finish callbacks chain one into the
 * next, keeping m_block active while it runs. StartCountDown shows the panel and stores the action
 * to run after "one"; CloseTimer hides the panel and drops that action.
 */
using UnityEngine;

[AddComponentMenu("UI/GS Module Count Down")]
public class GSTimer : SceneState
{
	public GameObject m_block;

	public UISprite m_label3;
	public TweenScale m_tween3;

	public UISprite m_label2;
	public TweenScale m_tween2;
	
	public UISprite m_label1;
	public TweenScale m_tween1;

	private System.Action finish = null;

	public override void OnEnter()
	{
		base.OnEnter();
		// The panel starts hidden until StartCountDown activates it.
		panelGameObject.SetActive(false);
	}
	
	void Start()
	{
		m_tween3.SetOnFinished(OnTween3);
		m_tween2.SetOnFinished(OnTween2);
		m_tween1.SetOnFinished(OnTween1);
	}
	
	void OnTween3()
	{
		m_block.SetActive(true);
		m_label3.enabled = false;
		m_tween3.enabled = false;
		m_label2.enabled = true;
		m_tween2.enabled = true;
		m_tween2.ResetToBeginning();
		m_tween2.PlayForward();
	}
	
	void OnTween2()
	{
		m_label2.enabled = false;
		m_tween2.enabled = false;
		m_label1.enabled = true;
		m_tween1.enabled = true;
		m_tween1.ResetToBeginning();
		m_tween1.PlayForward();
	}
	
	void OnTween1()
	{
		m_label1.enabled = false;
		m_tween1.enabled = false;

		m_block.SetActive(false);
		if (finish != null)
			finish();
	}
	
	public void CloseTimer()
	{
		gameObject.SetActive(false);
		finish = null;
	}
	
	/// <summary>
	/// A new call replaces any pending action and restarts the countdown from "three".
	/// </summary>
	public void StartCountDown(System.Action mfinish)
	{
		gameObject.SetActive(true);
		finish = mfinish;
		m_block.SetActive(true);
		m_label3.enabled = true;
		m_tween3.enabled = true;
		m_tween3.ResetToBeginning();
		m_tween3.PlayForward();
	}
}
