/*
 * Connects the HUD to player input and runs the tutorial guide steps. Static movement and change
 * axes sit in class-level fields, are cleared in Start, and are read by other components such as
 * GSModuleScore's aiming. Awake stores the live component in instance, and every static guide
 * method reads it, so those methods only work once Awake has run. Each guide method first asks
 * PlayerGuideMain to set up a step. On success it raises GameRuntimeData.isGuidingFromPause and
 * locks the player to one expected action, and the swipe guides send the finishing swipe through
 * HandleOnExclusiveRecieved, which restores input and reports to GuideManager.
 */
using UnityEngine;


using System;

[AddComponentMenu("UI/GS Module Input")]

public class GSModuleInput : MonoBehaviour{

	static Vector3 s_axisMov = Vector3.zero;
	static Vector3 s_axisChg = Vector3.zero;

	public static GSModuleInput instance;

	public GameObject m_frontSightParent;
	
	public GameObject buttonSkillLong;
	
	public GameObject guideBox;
	public GameObject spriteArrowHead;
	public UIButton longSkill;

	public static Vector3 axisChg{
		set{ s_axisChg = value; }
		get{ return s_axisChg; }
	}
	
	public static Vector3 axisMove{
		set{ s_axisMov = value; }
		get{ return s_axisMov; }
	}
	
	void  Awake (){
		instance = this;
	}

	void  Start (){
	
		s_axisMov = Vector3.zero;
		s_axisChg = Vector3.zero;
		
		// Caches the skill button's UIButton, so buttonSkillLong must be assigned before Start
		// runs.
		longSkill = buttonSkillLong.GetComponent<UIButton>();
		
		// The front sight starts hidden.
		m_frontSightParent.SetActive(false);
	}
	
	/// <summary>
	/// Registers this button's Block1 overlay and effect with PlayerSkill before asking it to show
	/// the skill, so ShowSkill finds them in its lists.
	/// </summary>
	public void WaitForBlock1(){
		SetBlock1AndEffect();
		PlayerSkill.Share.ShowSkill();
	}
	
	public void HideButton()
	{
		// Switches the skill button's Block1 child on.
		GameObject trueBlockGameObject = GenericHelper.FindChildByName(buttonSkillLong , "Block1", true);
		trueBlockGameObject.SetActive(true);
	}
	
	/// <summary>
	/// Finds both children by name and adds each to PlayerSkill's shared lists only if it is
	/// absent, so repeated calls leave no duplicates.
	/// </summary>
	void SetBlock1AndEffect()
	{
		GameObject trueBlockGameObject = GenericHelper.FindChildByName(buttonSkillLong , "Block1", true);
		if (!(PlayerSkill.Share.block1List.Contains(trueBlockGameObject)))
		{
			PlayerSkill.Share.block1List.Add(trueBlockGameObject);
		}
		GameObject effectGameObject = GenericHelper.FindChildByName(buttonSkillLong , "fx_skillbutton", true);
		if (!(PlayerSkill.Share.effectList.Contains(effectGameObject)))
		{
			PlayerSkill.Share.effectList.Add(effectGameObject);
		}
	}
	
	/// <summary>
	/// Shows a leftward arrow and accepts only a left swipe until the step finishes. Nothing
	/// happens if InitData declines the step.
	/// </summary>
	public static void SetGuideMovingLeft(GuideManager.GuideType type) {

		if (PlayerGuideMain.share.InitData(instance.guideBox.transform, new Transform[] {instance.guideBox.transform}, type)) {
			
			GameRuntimeData.isGuidingFromPause = true;
			
			instance.spriteArrowHead.SetActive(true);
			// The arrow sits 140 units left with no rotation. The right, jump and slide guides
			// reuse this layout with other offsets and with 180, -90 and 90 degrees.
			instance.spriteArrowHead.transform.localPosition = new Vector3(-140, 0, 0);
			instance.spriteArrowHead.transform.localRotation = Quaternion.Euler(0, 0, 0);
			
			// 设置位置
			GameObject guideTexture = GenericHelper.FindChildByName(instance.guideBox, "Texture", true);
			guideTexture.transform.localPosition = new Vector3(-180, 0, 0);
			
		
			// Restricts player input to one swipe direction. The handler is assigned with =, which
			// replaces any handler left by an earlier guide step.
			PlayerShoot.instance.GetPlayerInput().SetExclusiveInput( SwipeDir.Left);
			PlayerShoot.instance.GetPlayerInput().OnExclusiveInputRecieved = (t) => {
				HandleOnExclusiveRecieved( SwipeDir.Left, type);
			};
			
		}
		
	}
	public static void SetGuideMovingRight(GuideManager.GuideType type) {
		
		if (PlayerGuideMain.share.InitData(instance.guideBox.transform, new Transform[] {instance.guideBox.transform}, type)) {
			
			GameRuntimeData.isGuidingFromPause = true;
			
			instance.spriteArrowHead.SetActive(true);
			instance.spriteArrowHead.transform.localPosition = new Vector3(140, 0, 0);
			// A 180-degree turn makes the same arrow sprite point the other way.
			instance.spriteArrowHead.transform.localRotation = Quaternion.Euler(0, 0, 180);
			
			// 设置位置
			GameObject guideTexture = GenericHelper.FindChildByName(instance.guideBox, "Texture", true);
			guideTexture.transform.localPosition = new Vector3(-180, 0, 0);
			
			
			PlayerShoot.instance.GetPlayerInput().SetExclusiveInput(SwipeDir.Right);
			PlayerShoot.instance.GetPlayerInput().OnExclusiveInputRecieved = (t) => {
				HandleOnExclusiveRecieved( SwipeDir.Right, type);
			};
		}
		
	}
	
	public static void SetGuideMovingJump(GuideManager.GuideType type) {
		if (PlayerGuideMain.share.InitData(instance.guideBox.transform, new Transform[] {instance.guideBox.transform}, type)) {
			
			GameRuntimeData.isGuidingFromPause = true;
			
			instance.spriteArrowHead.SetActive(true);
			instance.spriteArrowHead.transform.localPosition = new Vector3(0, 160, 0);
			instance.spriteArrowHead.transform.localRotation = Quaternion.Euler(0, 0, -90);
						
			// 设置位置
			GameObject guideTexture = GenericHelper.FindChildByName(instance.guideBox, "Texture", true);
			guideTexture.transform.localPosition = new Vector3(-180, 0, 0);
			
			PlayerShoot.instance.GetPlayerInput().SetExclusiveInput( SwipeDir.Up);
			PlayerShoot.instance.GetPlayerInput().OnExclusiveInputRecieved = (t) => {
				HandleOnExclusiveRecieved( SwipeDir.Up, type);
			};
		}
		
	}
	
	public static void SetGuideUsingHeavyWeapon() {
		// This step highlights the skill button itself rather than the guide box.
		if (PlayerGuideMain.share.InitData(instance.buttonSkillLong.transform, new Transform[] {instance.buttonSkillLong.transform}, GuideManager.GuideType.FirstUseHeavyWeapon)) {
			
			GameRuntimeData.isGuidingFromPause = true;
			// Shooter input is blocked while the button collider is forced on, its Block1 and
			// CountDown overlays are hidden and cool-down is cleared, so tapping the skill is the
			// only action left.
			ShooterInput.Instance.AcceptInput = false;
			instance.buttonSkillLong.GetComponent<BoxCollider>().enabled = true;
			GenericHelper.FindChildByName(instance.buttonSkillLong, "Block1", true).SetActive(false);
			GenericHelper.FindChildByName(instance.buttonSkillLong, "CountDown", true).SetActive(false);
			PlayerSkill.Share.isSkillColdTime = false;
			// The guide ends with the tap on the skill button: time comes back with the guide, input here.
			UIEventListener.Get(instance.buttonSkillLong).onClick += (go) => {
				GameRuntimeData.isGuidingFromPause = false;
				ShooterInput.Instance.AcceptInput = true;
			};
		}
		
	}
	
	public static void SetGuideMovingSlide(GuideManager.GuideType type ) {

		if (PlayerGuideMain.share.InitData(instance.guideBox.transform, new Transform[] {instance.guideBox.transform}, type )) {
			
			GameRuntimeData.isGuidingFromPause = true;
			
			instance.spriteArrowHead.SetActive(true);
			instance.spriteArrowHead.transform.localPosition = new Vector3(0, 160, 0);
			instance.spriteArrowHead.transform.localRotation = Quaternion.Euler(0, 0, 90);
			
			// 设置位置
			GameObject guideTexture = GenericHelper.FindChildByName(instance.guideBox, "Texture", true);
			guideTexture.transform.localPosition = new Vector3(-180, 0, 0);
			
			PlayerShoot.instance.GetPlayerInput().SetExclusiveInput(SwipeDir.Down);
			PlayerShoot.instance.GetPlayerInput().OnExclusiveInputRecieved = (t) => {
				HandleOnExclusiveRecieved( SwipeDir.Down, type);
			};
		}
		
	}
	
	/// <summary>
	/// Ends a swipe guide step. It hides the arrow, sets the time scale back to 1 (normal speed)
	/// and lifts the single-direction restriction before deciding whether shooting input returns.
	/// </summary>
	private static void HandleOnExclusiveRecieved( SwipeDir input, GuideManager.GuideType type) {
		
		instance.spriteArrowHead.SetActive(false);
		
		Time.timeScale = 1;
		PlayerShoot.instance.GetPlayerInput().ClearExclusiveInput();
		
		// Only these three guide types hand shooter input back. For example, MovingSlideInSkating
		// gives true and any other type gives false.
		if (type == GuideManager.GuideType.FirstUseHeavyWeapon || type == GuideManager.GuideType.MovingSlideInSkating || type == GuideManager.GuideType.MovingSlideInBalcony) {
			
			ShooterInput.Instance.AcceptInput = true;
		} 
		else {
			ShooterInput.Instance.AcceptInput = false;
		}
		GameRuntimeData.isGuidingFromPause = false;
		// The skating slide step also brings back the pause button.
		if(type == GuideManager.GuideType.MovingSlideInSkating) {
			
			GSPanelMain.instance.m_pause.SetActive(true);
			
		}
		
		// GuideManager is told last, after input and flags are settled, so it sees the restored
		// state.
		GuideManager.Share.OnSlide(type);
	}

}
