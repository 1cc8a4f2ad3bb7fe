/*
 * A drop that starts a tutorial the first time the player reaches it. It picks which movement
 * guides to turn on from the map mode, and only in Infinite stage mode. Once the player has passed
 * it, the drop removes itself.
 */
using UnityEngine;

public class GuideBox : Drop {

	bool isInDistance = false;
	
	// Use this for initialization
	void Start () {
		InitDrop();
	}

	protected override void CustomIdle(Vector3 toward_drop)
	{
		// A non-negative z in the normalized direction counts as reached. The isInDistance flag
		// makes the setup below run only once.
		if (toward_drop.normalized.z >= 0)
		{
			if (!isInDistance)
			{
				isInDistance = true;
                if (MapManager.Share.IsShooterMode() && GameDataMng.UserInfo.StageMode == StageModeType.Infinite)
				{
					//射击模式
					Guide guide = GuideManager.Share.GetServerGuide(16);
					// The box is removed without any guide when the local check for this guide
					// fails, the server has a record for it, and that record's success is 0.
					if (!GuideManager.Share.CheckGuide(GuideManager.GuideType.FirstBattleMovingLeft) && guide != null && guide.success == 0)
					{
                        Destroy(gameObject);
						return;
					}
					// In shooter mode, the moving, jumping and heavy-weapon guides are enabled.
					GSModuleInput.SetGuideMovingLeft(GuideManager.GuideType.FirstBattleMovingLeft);
					GSModuleInput.SetGuideMovingRight(GuideManager.GuideType.FirstBattleMovingRight);
					GSModuleInput.SetGuideMovingJump(GuideManager.GuideType.FirstBattleControlJump);
					GSModuleInput.SetGuideUsingHeavyWeapon();
				}
				else if (MapManager.Share.IsParkourMode() && GameDataMng.UserInfo.StageMode == StageModeType.Infinite)
				{
					Guide guide = GuideManager.Share.GetServerGuide(22);
					if (!GuideManager.Share.CheckGuide(GuideManager.GuideType.MovingLeftInSkating) && guide != null && guide.success == 0)
					{
						Destroy(gameObject);
						return;
					}
					// Parkour mode uses the skating variants, including slide.
					GSModuleInput.SetGuideMovingLeft(GuideManager.GuideType.MovingLeftInSkating);
					GSModuleInput.SetGuideMovingRight(GuideManager.GuideType.MovingRightInSkating);
					GSModuleInput.SetGuideMovingJump(GuideManager.GuideType.ControllingJumpInSkating);
					GSModuleInput.SetGuideMovingSlide(GuideManager.GuideType.MovingSlideInSkating);						
				}
				else if (MapManager.Share.IsLandscape() && GameDataMng.UserInfo.StageMode == StageModeType.Infinite)
				{
					//悬空平台，滑行指引
					Guide guide = GuideManager.Share.GetServerGuide(20);
					if (!GuideManager.Share.CheckGuide(GuideManager.GuideType.ControllingJumpInBalcony) && guide != null && guide.success == 0)
					{
                        Destroy(gameObject);
						return;
					}
					// In landscape mode only the jump and slide guides are set.
					GSModuleInput.SetGuideMovingJump(GuideManager.GuideType.ControllingJumpInBalcony);
					GSModuleInput.SetGuideMovingSlide(GuideManager.GuideType.MovingSlideInBalcony);									
				}
			}
		}
		else
		{
			// After the setup has run, a negative z destroys the box. A box that was never reached
			// stays.
			if (isInDistance)
			{
                Destroy(gameObject);
			}
		}
	}
}
