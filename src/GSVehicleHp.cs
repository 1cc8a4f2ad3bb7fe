/*
 * Keeps a slider showing the vehicle's armor as a fraction of its maximum and resets it to full
 * whenever it is shown. Once the armor runs out, it switches to the role's health display.
 */
using UnityEngine;

[AddComponentMenu("UI/GS VehicleHp")]
public class GSVehicleHp : MonoBehaviour
{
	// 自生
	GameObject mGameObject;

	// Use this for initialization
	void Start()
	{
		mGameObject = gameObject;
		mGameObject.GetComponent<UISlider>().value = 1f;
	}

	void OnEnable()
	{
		// On the first activation OnEnable runs before Start, while mGameObject is still null.
		if (mGameObject != null)
		{
			mGameObject.GetComponent<UISlider>().value = 1f;
		}
	}

	void Update()
	{
		mGameObject.GetComponent<UISlider>().value = GameScore.vehicleArmor / GameScore.vehicleArmorMax;
		// Called again on every frame for as long as the armor stays at or below zero.
		if (GameScore.vehicleArmor <= 0)
		{
            GSPanelMain.instance.OnShowRoleHp();
		}
	}
}
