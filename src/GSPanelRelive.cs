/*
 * Runs the revive screen shown after the player dies. A 3-2-1 countdown chains from one finished
 * tween to the next and ends in a fade, and the screen also offers relive and quit buttons.
 * OnEnable resets the countdown, button handlers and price labels every time the panel is shown.
 * Start runs once, after the first OnEnable, and stores the timeout callback in d_del, which later
 * showings reuse. If the fade ends without a purchase, d_del sends the game to mission failure or
 * to the final screen. Buying a revive calls Stop, so pending tween callbacks do nothing, and then
 * restores the player.
 */
using UnityEngine;

[AddComponentMenu("UI/GS Panel Relive")]
public class GSPanelRelive : SceneState
{
	public GameObject buttonRelive;
	public GameObject buttonQuit;
	public GameObject coldTimeLabel;
    public GameObject labelHit;

	// time control
	private UISprite m_SpriteThree;
	private TweenScale m_tweenThree;
	private UISprite m_SpriteTwo;
	private TweenScale m_tweenTwo;
	private UISprite m_SpriteOne;
	private TweenScale m_tweenOne;
	/// <summary>
	/// Fade played after the "one" tween; its finish callback is what fires the timeout delegate.
	/// </summary>
	private TweenAlpha m_deadAlpha;

	private AudioSource _gameOverAudio;

	void Start()
	{
		GameObject AnchorScaleObj = GenericHelper.FindChildByName(gameObject, "AnchorScale", true);
		GenericHelper.IpadScale(AnchorScaleObj, false);

		// The volume is read from the user setting each time Start runs; without an AudioSource
		// the sound is skipped.
		_gameOverAudio = gameObject.GetComponent<AudioSource>();
		if(_gameOverAudio != null)
		{
			_gameOverAudio.volume = GameDataMng.UserSetting.AudioVolume;
			_gameOverAudio.Play();
		}
		GameObject number3 = GenericHelper.FindChildByName(gameObject, "NumberThree", true);
		GameObject number2 = GenericHelper.FindChildByName(gameObject, "NumberTwo", true);
		GameObject number1 = GenericHelper.FindChildByName(gameObject, "NumberOne", true);

		m_tweenThree = number3.GetComponent<TweenScale>();
		m_tweenTwo = number2.GetComponent<TweenScale>();
		m_tweenOne = number1.GetComponent<TweenScale>();
		m_deadAlpha = gameObject.GetComponent<TweenAlpha>();

		m_SpriteThree = number3.GetComponent<UISprite>();
		m_SpriteTwo = number2.GetComponent<UISprite>();
		m_SpriteOne = number1.GetComponent<UISprite>();
		// Each finish callback starts the next digit, so three, two, one and the fade run as a
		// chain with no timer of their own.
		m_tweenThree.SetOnFinished(OnTween3);
		m_tweenTwo.SetOnFinished(OnTween2);
		m_tweenOne.SetOnFinished(OnTween1);
		m_deadAlpha.SetOnFinished(OnDeadTween);

		// The delegate is stored only here, so later showings restart the tweens in OnEnable but
		// rely on this same d_del.
		StartCountDown(() =>
        {
            // time out , send fail 
            if (GameDataMng.UserInfo.StageMode == StageModeType.Finite)
            {
                GSStateManager.Share.ToMissionFailure();
            }
            else
            {
                GSStateManager.Share.ToFinal();
            }
		});
	}

	/// <summary>
	/// Fetches the same components as Start, so that OnEnable has non-null references on the first
	/// activation, when it runs before Start.
	/// </summary>
	void InitObject()
	{
		GameObject number3 = GenericHelper.FindChildByName(gameObject, "NumberThree", true);
		GameObject number2 = GenericHelper.FindChildByName(gameObject, "NumberTwo", true);
		GameObject number1 = GenericHelper.FindChildByName(gameObject, "NumberOne", true);

		m_tweenThree = number3.GetComponent<TweenScale>();
		m_tweenTwo = number2.GetComponent<TweenScale>();
		m_tweenOne = number1.GetComponent<TweenScale>();
		m_deadAlpha = gameObject.GetComponent<TweenAlpha>();

		m_SpriteThree = number3.GetComponent<UISprite>();
		m_SpriteTwo = number2.GetComponent<UISprite>();
		m_SpriteOne = number1.GetComponent<UISprite>();
	}

    void OnEnable()
	{
		// Cleared on every showing, so a Stop from the previous revive does not silence this
		// countdown.
		m_stop = false;
		InitObject();
		m_SpriteThree.enabled = true;
		m_tweenThree.enabled = true;
		m_tweenThree.ResetToBeginning();
		m_tweenThree.PlayForward();

		m_SpriteTwo.enabled = false;
		m_tweenTwo.enabled = false;
		m_SpriteOne.enabled = false;
		m_tweenOne.enabled = false;

		m_deadAlpha.enabled = false;
		m_deadAlpha.ResetToBeginning();

		UIButton button1 = buttonRelive.GetComponent<UIButton>();
		// Disabling the UIButton only changes the button; OnResurrect repeats the same diamond
		// check before spending anything.
		if(GameDataMng.UserInfo.Diamond < GameDataMng.BattleInfo.GetRevivePrice())
		{
			button1.enabled = false;
		}
		else
		{
			button1.enabled = true;
		}

		GameObject diamond = GenericHelper.FindChildByName(gameObject, "Diamond", true);
		diamond.GetComponent<UILabel>().text = string.Format("{0}", GameDataMng.UserInfo.Diamond);

		// Assigning onClick replaces the earlier handler, so repeated showings do not stack
		// handlers.
		UIEventListener.Get(buttonRelive).onClick = (GameObject go) =>
        {
            OnResurrect();
        };
        if (GameDataMng.UserInfo.StageMode == StageModeType.Finite)
        {
            UIEventListener.Get(buttonQuit).onClick = delegate(GameObject go)
            { 
                GSPanelMain.instance.OnMissionFinish();
            };
        }
        else
        {
            UIEventListener.Get(buttonQuit).onClick = OnFinal;
        }

        //Revive 免费词条
        GameObject ReviveLabel = GenericHelper.FindChildByName(gameObject, "Label", true);
        GameObject Sprite = GenericHelper.FindChildByName(gameObject, "FreeLabel", true);
        GameObject Revive = GenericHelper.FindChildByName(gameObject, "LabelLife", true);
        WeaponInfo weapon = UserInfoUtil.GetCurrentWeapon();
        int effectType = weapon.GetSpecialEffectType();
        bool hasFreeRevive = false;
        // Any skate effect id equal to 1006 sets hasFreeRevive, and the loop stops at the first
        // match.
        foreach(int id in SkateInfo.GetSkateEffectIDs(GameDataMng.UserInfo.currentSkate))
        {
        	if(id == 1006)
        	{
        		hasFreeRevive = true;
        		break;
        	}
        }
        // The free offer applies only while ReviveTime equals 3. For example, after one revive
        // OnResurrect has lowered it to 2, so the priced label is shown instead.
        if((effectType == (int)SpecialEffectEnum.FreeRevive || hasFreeRevive) && GameDataMng.BattleInfo.ReviveTime == 3)
        {
        	// GameRuntimeData.freeRevive carries this choice to OnResurrect, which clears it after
        	// the revive.
        	GameRuntimeData.freeRevive = true;
			ReviveLabel.SetActive(false);
			Sprite.SetActive(true);
			Revive.SetActive(false);
        }
        else{
			GameRuntimeData.freeRevive = false;
			ReviveLabel.SetActive(true);
			Sprite.SetActive(false);
			Revive.SetActive(true);
			ReviveLabel.GetComponent<UILabel>().text = string.Format("x{0}复活", GameDataMng.BattleInfo.GetRevivePrice());
			// labelHit may be left unassigned in the inspector; in that case it is found by name
			// here and kept for later showings.
			if (!labelHit)
			{
				labelHit = GenericHelper.FindChildByName(gameObject, "Label - Hit", true);
			}
			labelHit.GetComponent<UILabel>().text = string.Format("本局剩余{0}次复活机会", GameDataMng.BattleInfo.ReviveTime);
        }
    }
    public delegate void CDDelegate();
    CDDelegate d_del;
    bool m_stop = false;
	/// <summary>
	/// Each step returns early once Stop has set m_stop, so a revive during the countdown halts the
	/// chain at whatever digit it reached.
	/// </summary>
	void OnTween3()
	{
		if (m_stop)
			return;
		m_SpriteThree.enabled = false;
		m_tweenThree.enabled = false;
		m_SpriteTwo.enabled = true;
		m_tweenTwo.enabled = true;
		m_tweenTwo.ResetToBeginning();
		m_tweenTwo.PlayForward();
	}

	void OnTween2()
	{
		if (m_stop)
			return;
		m_SpriteTwo.enabled = false;
		m_tweenTwo.enabled = false;
		m_SpriteOne.enabled = true;
		m_tweenOne.enabled = true;
		m_tweenOne.ResetToBeginning();
		m_tweenOne.PlayForward();
	}

	/// <summary>
	/// Last link of the chain: fires d_del only if the fade ends while m_stop is still false.
	/// </summary>
	void OnDeadTween()
	{
		if (m_stop)
			return;
		m_deadAlpha.enabled = false;
		if (d_del != null)
			d_del();
	}

	/// <summary>
	/// Starts the one-second fade that ends the countdown through OnDeadTween.
	/// </summary>
	void OnTween1()
	{
		if (m_stop)
			return;
		m_SpriteOne.enabled = false;
		m_tweenOne.enabled = false;
		m_deadAlpha.enabled = true;
		m_deadAlpha.duration = 1.0f;
		m_deadAlpha.ResetToBeginning();
		m_deadAlpha.PlayForward();
	}

	/// <summary>
	/// Replaces any earlier callback and restarts from "three"; the later steps come from the
	/// finish callbacks wired in Start.
	/// </summary>
	public void StartCountDown(CDDelegate del)
	{
		d_del = del;
		m_SpriteThree.enabled = true;
		m_tweenThree.enabled = true;
		m_tweenThree.ResetToBeginning();
		m_tweenThree.PlayForward();
	}

	public void Stop()
	{
		m_stop = true;
	}

	/// <summary>
	/// Spends diamonds and brings the player back. If the player can no longer afford the price, it
	/// returns at once and changes nothing.
	/// </summary>
	void OnResurrect()
	{
		if(GameDataMng.UserInfo.Diamond < GameDataMng.BattleInfo.GetRevivePrice())
			return;

		// Stopping first keeps a tween that finishes during this method from also firing the
		// timeout delegate.
		gameObject.GetComponent<GSPanelRelive>().Stop();
        
		GameRuntimeData.GuideGroupDisabled();

		PlayerSkill.Share.ResetSkill();
		PlayerSkill.Share.ShowSkill();
		// Leaves the relive state through ChangeToState(null) before the player is restored.
		GSStateManager.Share.Exit();
		GameObject playerParent = GenericHelper.GetParentByName(gameObject, "pfShoot_Portrait");
		//玩家倒计时
		GameObject buttonSkillGameObj = GenericHelper.FindChildByName(playerParent, "ButtonSkillLong", true);
		// The cooldown label of the long skill is found under the pfShoot_Portrait parent and
		// hidden for the revived player.
		coldTimeLabel = GenericHelper.FindChildByName(buttonSkillGameObj, "CountDown", true);
		// 再减去冷却倒计时
		if(coldTimeLabel.activeSelf)
			coldTimeLabel.SetActive(false);

		// UseDiamond is called with GetRevivePrice whether or not freeRevive is set. The flag is
		// then cleared, so it covers a single revive.
		UserInfoUtil.UseDiamond(GameDataMng.BattleInfo.GetRevivePrice());
		if(GameRuntimeData.freeRevive)
		{
			GameRuntimeData.freeRevive = false;
		}
		// The purchase name is built from ReviveTime before the decrement. ReviveTime 3 gives
		// suffix 1, and ReviveTime 1 gives suffix 3.
		int time = 4-(int)GameDataMng.BattleInfo.ReviveTime;
		string name = string.Format("购买复活{0}", time.ToString());
        TalkingDataHelper.OnPurchaseItem(name, 1, GameDataMng.BattleInfo.GetRevivePrice());
        // Lowered after logging, so the next showing reports one fewer remaining chance and the
        // free-revive check no longer matches 3.
        GameDataMng.BattleInfo.ReviveTime--;

		MapLoop.instance.OnResurrect(PlayerShoot.instance.transform.position);

        // Landscape maps restart the player at once. Other maps play the relive effect, clear
        // nearby NPCs and wait for the GSTimer countdown before handing control back.
        if (MapManager.Share.IsLandscape())
        {
            ShootManager.instance.playerScript.RelivePlayer();
            PlayerShoot.instance.status = PlayerShoot.PlayerStatus.Start;
        }
        else
        {
            ShootManager.instance.playerScript.ResetPlayer(false);
            string vfxName = "fx_relive";
            GameObject effect = GenericHelper.FindChildByName(PlayerShoot.instance.gameObject, "Effect", true);
            var obj = Spawner.Spawn(vfxName, effect.transform.position, effect.transform.rotation);
            obj.transform.parent = effect.transform;
            // The Spawner coroutine removes the spawned effect after 3 seconds.
            StartCoroutine(Spawner.Kill(obj, 3.0f));

            PlayerSkill.Share.ClearScreenNPC(PlayerShoot.instance.transform.position);
            GSPanelMain.instance.isRebornStatus = true;
            // Runs when the GSTimer countdown finishes; input is turned back on only if the user
            // has finished the guide.
            GSStateManager.Share.SetTimer(() =>
            {
                // 进入自由状态
                PlayerShoot.instance.status = PlayerShoot.PlayerStatus.Ready;
                PlayerShoot.instance.GetPlayerAnimator().SetRelive(false);
                PlayerShoot.instance.Invulnerable = false;
                PlayerShoot.instance.StartRun();
                PlayerSkill.Share.ShowSkill();
                if(GameDataMng.UserInfo.finishGuide)
                    ShooterInput.Instance.AcceptInput = true;
            });
        }

		// Saves the diamond spend and the new revive count on both branches.
		UserInfoUtil.Save();
	}
	
	/// <summary>
	/// Quit handler for stages that are not finite; stopping first keeps the fade from also
	/// triggering d_del.
	/// </summary>
	public void OnFinal(GameObject go)
	{
		gameObject.GetComponent<GSPanelRelive>().Stop();
		GSStateManager.Share.ToFinal();
	}
}
