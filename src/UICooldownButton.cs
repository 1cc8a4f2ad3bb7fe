/*
 * Puts a button on cooldown. DidClicked disables it and shows a full fill sprite with a counter.
 * Update then counts down m_cd seconds, shrinking the fill, flooring the label and re-enabling the
 * button once the timer drops below zero.
 */
using UnityEngine;

[AddComponentMenu("UI/Cooldown Button")]
public class UICooldownButton : MonoBehaviour
{
	public UIButton m_button;
	public UISprite m_cdSprite;
	public UILabel m_cdLabel;
	public float m_cd = 60;
	
	private bool d_cooldown = false;
	private float d_cdTimer;

	/// <summary>
	/// A write-only property that assigns the click handler on this object's listener.
	/// </summary>
	public UIEventListener.VoidDelegate onClick
	{
		set
		{
			UIEventListener.Get(this.gameObject).onClick = value;
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The label floors the timer, so 59.7 seconds shows 59, and both values are clamped at 0
		// for the last frame below zero.
		if (d_cooldown)
		{
			d_cdTimer -= Time.deltaTime;
			m_cdLabel.text = "" + Mathf.Max(0, (int)d_cdTimer);
			m_cdSprite.fillAmount = Mathf.Max(0, d_cdTimer / m_cd);
			if (d_cdTimer < 0)
			{
				m_cdSprite.enabled = false;
				m_cdLabel.enabled = false;
				m_button.isEnabled = true;
				d_cooldown = false;
			}
		}
	}
	
	public void DidClicked()
	{
		m_button.isEnabled = false;
		d_cdTimer = m_cd;
		
		m_cdSprite.enabled = true;
		m_cdLabel.enabled = true;
		m_cdSprite.fillAmount = 1;
		m_cdLabel.text = "" + (int)d_cdTimer;
		
		d_cooldown = true;
	}
}
