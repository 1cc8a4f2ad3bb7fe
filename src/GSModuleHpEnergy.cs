/*
 * An HP bar that eases its displayed HP toward GameScore.Hp and mirrors it in a slider, a text
 * label and GSPanelMain's heart count.
 */
using System.Linq;
using UnityEngine;

[AddComponentMenu("UI/GS Module Hp Energy")]
public class GSModuleHpEnergy : MonoBehaviour
{
	public UILabel	m_label;
	public UISlider	m_slider;
	public TweenColor m_plusTween;

	public float m_hpDamping = 2f;
	
	private float d_displayHP;
	private float d_hpTimer;

	void Start()
	{
		d_displayHP = GameScore.Hp;
		var hpMax = GameScore.HpMax;
		m_slider.value = Mathf.Max(0f, d_displayHP / hpMax);
		// Below a quarter of max HP, the label text is wrapped in an NGUI color tag.
		if (d_displayHP < hpMax * 0.25)
			m_label.text = "[FF2211]" + (int)d_displayHP + "/" + hpMax + "[-]";
		else
			m_label.text = (int)d_displayHP + "/" + hpMax;
	}

	void Update()
	{
		var thp = (int)GameScore.Hp;
		var hpMax = GameScore.HpMax;
		if((int)thp != (int)d_displayHP)
		{
			// The display snaps when within half a point; otherwise it lerps by a factor of at
			// least 0.1 per frame. At 60 fps with damping 2, HP going from 100 to 50 shows 95
			// after the first frame.
			if(Mathf.Abs(d_displayHP - thp) < .5f)
			{
				d_displayHP = thp;
			}
			else
			{
				d_displayHP = Mathf.Lerp(d_displayHP, thp, Mathf.Max(0.1f, m_hpDamping * Time.deltaTime));
			}
			
			m_slider.value = Mathf.Max(0f, d_displayHP / hpMax);
			// The hearts show the same share of HP, each heart an equal part of it.
			GSPanelMain.instance.UpdateHealthPoint(Mathf.CeilToInt(d_displayHP * GameScore.HpAmountMax / hpMax));
			if (d_displayHP < hpMax * 0.25f)
				m_label.text = "[FF2211]" + (int)d_displayHP + "/" + hpMax + "[-]";
			else
				m_label.text = (int)d_displayHP + "/" + hpMax;
		}
	}
}
