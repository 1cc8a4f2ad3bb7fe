/*
 * Turns the running kill count into combo scoring and HUD feedback, and moves the aiming sight.
 * LateUpdate polls GameScore.Kills every frame and grows a kill combo, capped at 9, while kills
 * come within five seconds of each other. It adds combo-weighted points to GameScore.Score and
 * lets the combo decay by one per idle five seconds. A separate chain counter plays the Good, Nice
 * and Perfect tweens, whose finish callbacks, hooked in Start, hide them again. HitDetermine moves
 * the sight by GSModuleInput.axisChg and raycasts from it, and the reward methods fly cloned
 * number sprites to one of three slots in turn.
 */
using UnityEngine;

[AddComponentMenu("UI/GS Module Score")]
public class GSModuleScore : MonoBehaviour
{
	/// <summary>
	/// Seconds allowed between kills for a chain, and also the length of each combo decay step.
	/// </summary>
	const float d_killTimeout = 5;
	
	public static GSModuleScore instance;
	
	public GameObject frontSightParent;

	public float screenWidth;
	public float screenHeight;

	public UILabel m_killCombo;
	public TweenScale m_killTween;
	public UISlider m_comboLeft;
	public UISlider m_comboRight;
	public UILabel m_score;
	
	public UITexture m_textureGood;
	public TweenScale m_tweenGood;
	public UITexture m_textureNice;
	public TweenScale m_tweenNice;
	public UITexture m_texturePerfect;
	public TweenScale m_tweenPerfect;

	/// <summary>
	/// d_lastKill is the kill count already scored, so its difference from GameScore.Kills is the
	/// number of new kills this frame.
	/// </summary>
	int d_lastKill = 0;
	int d_killCombo = 0;
	int d_compliementCombo = 0;
	float d_lastKillTime = 0;
	float d_lastComboTime = 0;

	bool d_aimEnabled;
	public bool enableAim{
		// Reports false until Start has cached frontSightTF, even if aiming was switched on
		// earlier.
		get { return frontSightTF != null && d_aimEnabled; }
		set {
			d_aimEnabled = value;
			frontSightParent.SetActive(d_aimEnabled);
		}
	}
	
	Transform frontSightTF; // for aim

	void  Awake (){
		instance = this;
	}

	void  Start (){
	
		frontSightTF = frontSightParent.transform;
		if (m_tweenGood != null) m_tweenGood.SetOnFinished(OnTweenGood);
		if (m_tweenNice != null) m_tweenNice.SetOnFinished(OnTweenNice);
		if (m_tweenPerfect != null) m_tweenPerfect.SetOnFinished(OnTweenPerfect);

		m_score.text = string.Format("{0:D1}", 0);
		if(m_killCombo != null)
		m_killCombo.text = "0X";
	}

	void  LateUpdate (){
	
		int kills = GameScore.Kills;
		if (kills > d_lastKill) {
		
			// A kill is chained when it comes less than 5 seconds after the previous one. Because
			// d_lastKillTime starts at 0, a kill before Time.time reaches 5 also counts as
			// chained.
			if (Time.time < d_lastKillTime + d_killTimeout) {
				
				// Counts frames with new kills, not kills, so a frame with several kills adds only
				// one.
				d_compliementCombo++;
				if (d_compliementCombo == 2 && m_textureGood != null & m_tweenGood != null) {
					m_textureGood.enabled = true;
					m_tweenGood.enabled = true;
					m_tweenGood.ResetToBeginning();
					m_tweenGood.PlayForward();
				} else if (d_compliementCombo == 5 && m_textureNice != null & m_tweenNice != null) {
					m_textureNice.enabled = true;
					m_tweenNice.enabled = true;
					m_tweenNice.ResetToBeginning();
					m_tweenNice.PlayForward();
				} else if (d_compliementCombo == 10 && m_texturePerfect != null & m_tweenPerfect != null) {
					m_texturePerfect.enabled = true;
					m_tweenPerfect.enabled = true;
					m_tweenPerfect.ResetToBeginning();
					m_tweenPerfect.PlayForward();
				} else if (d_compliementCombo == 16 && m_texturePerfect != null & m_tweenPerfect != null) {
					// At 16 the counter drops back to 6. After the first Perfect at 10, another
					// Perfect therefore plays every 10 further chained kill frames.
					d_compliementCombo -= 10;
					m_texturePerfect.enabled = true;
					m_tweenPerfect.enabled = true;
					m_tweenPerfect.ResetToBeginning();
					m_tweenPerfect.PlayForward();
				}
				
			} else {
				// A kill after a gap resets the chain to 0, not 1, so Good needs two more chained
				// kills.
				d_compliementCombo = 0;
			}
			
			// The combo grows only on chained kills. An unchained kill keeps the current value,
			// which may have decayed.
			if (Time.time < d_lastKillTime + d_killTimeout) {
				d_killCombo ++;
				d_killCombo = Mathf.Min(9, d_killCombo);
				if (m_killTween != null) {
					m_killTween.enabled = true;
					
					m_killTween.ResetToBeginning();
					m_killTween.PlayForward();
				}
			}
			d_lastKillTime = Time.time; // updating last kill while killing too
			d_lastComboTime = Time.time;
			// Points are the combo times the new kills. For example, combo 3 with 2 new kills adds
			// 6, while a kill at combo 0 adds nothing.
			int scoreAdd = d_killCombo * (kills - d_lastKill); // combo bonus
			GameScore.Score += scoreAdd;
			d_lastKill = kills;		
		}else if (Time.time > d_lastComboTime + d_killTimeout) {
			// With no new kills, the combo loses 1 per full 5 seconds, at most one step per frame.
			// Moving d_lastComboTime forward by 5 rather than to Time.time keeps the steps evenly
			// spaced. For example, combo 4 after a kill at t=10 drops to 3 after t=15 and to 2
			// after t=20.
			d_killCombo -= 1;
			d_killCombo = Mathf.Max(0, d_killCombo);
			d_lastComboTime = d_lastComboTime + d_killTimeout;
		}
		
		m_score.text = string.Format("{0:D1}", GameScore.Score);
		if (m_killCombo != null) m_killCombo.text = d_killCombo.ToString() + "X" ;
		// The combo divided by its cap of 9 fills the bars from 0 to 1.
		if (m_comboLeft != null) m_comboLeft.value =  (float)d_killCombo / 9;
		if (m_comboRight != null) m_comboRight.value = (float)d_killCombo / 9;
	}

	/// <summary>
	/// Each finish callback hides its texture and stops its tween, so the next trigger can replay
	/// it from the beginning.
	/// </summary>
	void OnTweenGood(){
		m_textureGood.enabled = false;
		m_tweenGood.enabled = false;
	}
	
	void OnTweenNice() {
		m_textureNice.enabled = false;
		m_tweenNice.enabled = false;	
	}
	
	void OnTweenPerfect() {
		m_texturePerfect.enabled = false;
		m_tweenPerfect.enabled = false;	
	}
	
	/// <summary>
	/// Returns false with zeroed outputs when aiming is off. Otherwise it returns true, and ishit
	/// tells whether the ray met anything.
	/// </summary>
	public bool HitDetermine(float range, out Vector3 target, out bool ishit){
		ishit = false;
		target = Vector3.zero;
		if (frontSightTF == null || !d_aimEnabled)
			return false;

		// axisChg is a fraction of the screen, so 0.01 on a 1000-pixel-wide screen moves the sight
		// 10 units. The result is clamped to half of screenWidth on either side of centre.
		float newAxisX = Mathf.Clamp(frontSightTF.localPosition.x + GSModuleInput.axisChg.x * Screen.width, screenWidth * -0.5f, screenWidth * 0.5f);
		float newAxisY = Mathf.Clamp(frontSightTF.localPosition.y + GSModuleInput.axisChg.y * Screen.height, screenHeight * -0.5f, screenHeight * 0.5f);
		frontSightTF.localPosition = new Vector3(newAxisX, newAxisY, 0);

		// The sight lives in UI space, so its world position is projected with the UI camera, and
		// the resulting screen point is cast through the main camera.
		Vector3 screenPos = UICamera.mainCamera.WorldToScreenPoint(frontSightTF.position);
		screenPos.z = 0;

		// Only colliders on layer 10 can register a hit.
		int mask = 1 << 10;

		Ray ray = Camera.main.ScreenPointToRay(screenPos);
		ishit = Physics.Raycast(ray, range, mask);
		// The target is the point at full range along the ray, whether or not anything was hit.
		target = ray.origin + ray.direction * range;
		
		return  true;
	}
	
	/// <summary>
	/// 击杀之后 出现金币图片数字
	/// </summary>
	static int iAccount=1;
	/// <summary>
	/// The static iAccount is shared with OnSetRewardNumberStar and cycles 1, 2, 3. Rewards from
	/// either method therefore land in turn at centre, 220 left and 220 right, 100 units above this
	/// object.
	/// </summary>
	public void OnSetRewardNumber(DropData dd)
	{
		GameObject score=GenericHelper.FindChildByName(this.gameObject,"Score",true);
		GameObject numberSprObj=GenericHelper.FindChildByName(score,"GoldenNumber",true);
		Vector3 orilPos=numberSprObj.transform.position;
		// Clones the GoldenNumber template under Score and activates the clone with the drop's
		// sprite, starting at the template's position.
		GameObject newNumberSpr=NGUITools.AddChild(score,numberSprObj);
		newNumberSpr.SetActive(true);
		UISprite numberSpr=newNumberSpr.GetComponent<UISprite>();
		numberSpr.spriteName=dd.picture;
		Vector3 targetPos=new Vector3(this.transform.position.x,this.transform.position.y+100,this.transform.position.z);
		if(iAccount==1){
			targetPos=new Vector3(this.transform.position.x,this.transform.position.y+100,this.transform.position.z);
			iAccount+=1;
		}
		else if(iAccount==2){
			targetPos=new Vector3(this.transform.position.x-220,this.transform.position.y+100,this.transform.position.z);
			iAccount+=1;
		}
		else if(iAccount==3){
			targetPos=new Vector3(this.transform.position.x+220,this.transform.position.y+100,this.transform.position.z);
			iAccount=1;
		}

		newNumberSpr.transform.position=orilPos;
		
		// Moves the clone over 1.5 seconds, after which iTween sends OnRewardFinish to this object
		// by name.
		iTween.MoveTo(newNumberSpr,iTween.Hash(
			"position",targetPos,"time",1.5f,"islocal",true,
			"oncompletetarget",this.transform.gameObject,
			"oncomplete","OnRewardFinish"));
	}
	
	/// <summary>
	/// Same as OnSetRewardNumber, except the slots sit 150 units up instead of 100.
	/// </summary>
	public void OnSetRewardNumberStar(DropData dd)
	{
		GameObject score=GenericHelper.FindChildByName(this.gameObject,"Score",true);
		GameObject numberSprObj=GenericHelper.FindChildByName(score,"GoldenNumber",true);
		Vector3 orilPos=numberSprObj.transform.position;
		GameObject newNumberSpr=NGUITools.AddChild(score,numberSprObj);
		newNumberSpr.SetActive(true);
		UISprite numberSpr=newNumberSpr.GetComponent<UISprite>();
		numberSpr.spriteName=dd.picture;
		Vector3 targetPos=new Vector3(this.transform.position.x,this.transform.position.y+100,this.transform.position.z);
		if(iAccount==1){
			targetPos=new Vector3(this.transform.position.x,this.transform.position.y+150,this.transform.position.z);
			iAccount+=1;
		}
		else if(iAccount==2){
			targetPos=new Vector3(this.transform.position.x-220,this.transform.position.y+150,this.transform.position.z);
			iAccount+=1;
		}
		else if(iAccount==3){
			targetPos=new Vector3(this.transform.position.x+220,this.transform.position.y+150,this.transform.position.z);
			iAccount=1;
		}
		
		newNumberSpr.transform.position=orilPos;
		
		iTween.MoveTo(newNumberSpr,iTween.Hash(
			"position",targetPos,"time",1.5f,"islocal",true,
			"oncompletetarget",this.transform.gameObject,
			"oncomplete","OnRewardFinish"));
	}
	
	/// <summary>
	/// Finds the GoldenNumber child, stops its TweenAlpha and deactivates it.
	/// </summary>
	void OnRewardOver()
	{
		GameObject spriteGameObject = GenericHelper.FindChildByName(this.transform.gameObject, "GoldenNumber", true);
		TweenAlpha iTweenAlpha = spriteGameObject.GetComponent<TweenAlpha>();
		iTweenAlpha.enabled = false;
		spriteGameObject.SetActive(false);
	}
}
