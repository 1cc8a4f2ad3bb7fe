/*
 * Sets up and holds the state of a shooting level. Awake fills in default game data when none
 * exists. Start publishes the static instance, loads the portrait UI and the player prefab for the
 * selected costume, and calls InitGameScore, which writes health, shield and bonus values into the
 * static GameScore; the status then becomes Idle. Music changes by assigning a clip and raising
 * changeMusic, and Update plays it on the next frame.
 */
using UnityEngine;

[AddComponentMenu("Shoot/Shoot Manager")]
public class ShootManager : MonoBehaviour
{
    public static ShootManager instance { get; set;}

    public ShootStatus gameStatus;

    public AudioSource currentMusic;
    public bool changeMusic = false;

    public AudioClip successMusic;
    public AudioClip failureMusic;
    public AudioClip battleMusic;
    public AudioClip missionFailMusic;

    public GameObject playerGameObject { get; set; }
    public Transform playerTransform { get; set; }
    public PlayerShoot playerScript { get; set; }

    void Awake()
    {   
        // When no user info is loaded yet, this creates the app info, game info, database, a user
        // named "Test" and the loaded settings, so the level can run.
        if (GameDataMng.UserInfo == null)
        {
            AppInfo.Get().Init();
            GameDataMng.GameInfo = new GameInfo();
            Database.instance.myInit();
            GameDataMng.UserInfo = new UserInfo("Test");

            GameDataMng.UserSetting = Setting.Load();          
        }
    }

	void Start()
	{
        Application.targetFrameRate = 60;

        // The static instance is set only here in Start. It must be set before SetMusicAndVoice
        // below, because that method's music-off branch reads ShootManager.instance.
        instance = this;
				
		GameDataMng.BattleInfo = new BattleInfo();
        
        SetMusicAndVoice(battleMusic);		
		// SetMusicAndVoice sets loop to false, so looping is turned back on afterwards for the
		// battle music.
		if (currentMusic)
			currentMusic.loop = true;
        //生成UI
        string uiPre = "UI/Prefab/pfShoot";
        uiPre += "_Portrait";
        GameObject uiPrefab = Resources.Load<GameObject>(uiPre);
        Instantiate(uiPrefab);
		//UI角色的生成
        PlayerData nPla = UserInfoUtil.GetRoleSelected();

        //注意UI的生成的顺序
        string preCharPath = GameDataMng.GameInfo.CostumeConfigs[GameDataMng.UserInfo.currentSelectCostume].gamePrefab;
        GameObject charPrefab = Resources.Load<GameObject>(preCharPath);
       
        playerGameObject = Instantiate(charPrefab) as GameObject;
        
        if (playerGameObject != null)
        {
            playerGameObject.name = charPrefab.name;

            playerTransform = playerGameObject.transform;

            playerScript = playerGameObject.GetComponent<PlayerShoot>();
        }
		playerScript.playerData = nPla;

        InitGameScore(nPla);
		
		gameStatus = ShootStatus.Idle;
	}

    private void InitGameScore( PlayerData pd )
    {
        // Health gains a flat 150 when at least one extra-heart item is owned, and this check does
        // not use up the item.
        RoleInfo rInfo = UserInfoUtil.GetOneRoleInfo(pd.id);
        //生命值
        if (UserInfoUtil.GetItemNum(SkillDB.SkillEnum.Skill_ExtraHeart) > 0)
        {
            GameScore.HpMax = rInfo.GetHp() + 150;
        }
        else
        {
            GameScore.HpMax = rInfo.GetHp();
        }
        //护罩
        PlayerData playerData = UserInfoUtil.GetRoleSelected();
        // Shields start from the role's heart value. In infinite mode one extra-heart item is
        // used, saved and its buff added, so heart 3 with buff 2 gives HpAmountMax 5.
        int heartCnt = (int)playerData.heart;
        int addCnt = 0;
        if (GameDataMng.UserInfo.StageMode == StageModeType.Infinite)
        {
            int cnt = UserInfoUtil.GetItemNum(SkillDB.SkillEnum.Skill_ExtraHeart);
            if (cnt > 0)
            {
                UserInfoUtil.UseItem(SkillDB.SkillEnum.Skill_ExtraHeart);
                UserInfoUtil.Save(null);
                SkillDB.SkillData sd = Database.instance.skillDB.getSkillData(SkillDB.SkillEnum.Skill_ExtraHeart);
                addCnt = (int)sd.buff;

                TalkingDataHelper.OnUseItem(sd.showName, 1);
            }            
        }
        GameScore.HpAmountMax = heartCnt + addCnt;
        //服装属性
        int type = GameRuntimeData.GetCostumeAdditionalEffectType();
        // Costume effect type 0 boosts score and 1 boosts gold; other types leave both at zero.
        GameScore.FashionBonusToScore = 0;
        GameScore.FashionBonusToGold = 0;
        if (type == 0)
        {
            GameScore.FashionBonusToScore = GameRuntimeData.GetCostumeAdditonalEffectStrength();
        }
        else if (type == 1)
        {
            GameScore.FashionBonusToGold = GameRuntimeData.GetCostumeAdditonalEffectStrength();
        }
        
        //角色加成
        GameScore.RoleBunusToScore = rInfo.GetCurrentScoreAdd();
        //珠宝
        if (GameScore.isContainsKey((int)DecorationsDB.DesEnum.SuperEffect) == true)
        {
            // Decoration values are percentages scaled to fractions, so a stored 20 gives a 0.2
            // bonus.
            GameScore.DecorationBonusToScore = GameScore.GetDecorationValue((int)DecorationsDB.DesEnum.SuperEffect) * 0.01f;
        }
        if (GameScore.isContainsKey((int)DecorationsDB.DesEnum.HyperEffect) == true)
        {
            GameScore.DecorationBonusToGold = GameScore.GetDecorationValue((int)DecorationsDB.DesEnum.HyperEffect) * 0.01f;
        }
        //速度
        GameDataMng.BattleInfo.Speed = playerScript.playerData.speed;
        //击杀数目
        GameScore.Kills = 0;
        //分数、金币
        GameScore.Score = 0;
        GameScore.Gold = 0;
        GameScore.Money = 0;
        //新春活动道具
        if (GameDataMng.UserInfo.StageMode == StageModeType.Infinite)
        {
            // The random skill is single-use: once applied it is reset to Skill_Invalid. Outside
            // infinite mode this bonus is always zero.
            if (GameDataMng.UserInfo.randomSkillID == SkillDB.SkillEnum.Skill_CoinAddition)
            {
                SkillDB.SkillData sd = Database.instance.skillDB.getSkillData(SkillDB.SkillEnum.Skill_CoinAddition);

                GameDataMng.UserInfo.randomSkillID = SkillDB.SkillEnum.Skill_Invalid;

                GameScore.TolledItemBonusToGold = sd.buff;

                TalkingDataHelper.OnUseItem("随机效果之金币加成", 1);
            }
            else
            {
                GameScore.TolledItemBonusToGold = 0.0f;
            }
        }
        else
        {
            GameScore.TolledItemBonusToGold = 0.0f;
        }

        if (GameDataMng.UserInfo.StageMode == StageModeType.Infinite)
        {
            if (GameDataMng.UserInfo.randomSkillID == SkillDB.SkillEnum.Skill_ScoreAddition)
            {
                SkillDB.SkillData sd = Database.instance.skillDB.getSkillData(SkillDB.SkillEnum.Skill_ScoreAddition);

                GameDataMng.UserInfo.randomSkillID = SkillDB.SkillEnum.Skill_Invalid;

                GameScore.TolledItemBonusToScore = sd.buff;

                TalkingDataHelper.OnUseItem("随机效果之分数加成", 1);
            }
            else
            {
                GameScore.TolledItemBonusToScore = 0.0f;
            }
        }
        else
        {
            GameScore.TolledItemBonusToScore = 0.0f;
        }
        //武器属性加成
        WeaponInfo wInfo = UserInfoUtil.GetCurrentWeapon();
        int wType = wInfo.GetSpecialEffectType();
        // Only weapon effect type 2 assigns a gold bonus; other types reset it to zero.
        if (wType == 2)
        {
            GameScore.WeaponSpecialBonusToGold = wInfo.GetSpecialEffectStrength();
        }
        else
        {
            GameScore.WeaponSpecialBonusToGold = 0;
        }
    }

    public void SetAudio(bool enable)
    {
        // Uses the component's legacy audio property, the AudioSource on this object, and does
        // nothing when there is none.
        if (audio)
        {
            if (enable)
            {
                audio.Play();
            }
            else
            {
                audio.Stop();
            }
        }
    }

    void Reset()
    {
        // The Unity editor calls Reset when the component is first added or reset, so this adds a
        // MapLightMapManager alongside it.
        this.gameObject.AddComponent<MapLightMapManager>();
    }

	void Update()
	{
		// A requested change plays once, on the frame after SetMusicAndVoice, and the flag is
		// cleared so playback does not restart every frame.
		if( changeMusic )
		{
			changeMusic = false;
			if( currentMusic != null )	currentMusic.Play();
		}
	}

	public void SetAudioSource()
	{
		currentMusic = this.gameObject.GetComponent<AudioSource>();
	}
  

	public void SetMusicAndVoice(AudioClip clip)
	{
		// Both branches reload currentMusic from this object's AudioSource, set the clip without
		// looping and queue playback through changeMusic. The stored music setting is then written
		// as 1 for on or 0 for off.
		if (GameDataMng.UserSetting.IsMusicEnable())
		{
			if (currentMusic != null)
			{
				SetAudioSource();
				this.currentMusic.clip = clip;
				this.currentMusic.loop = false;
				changeMusic = true;
			}
			else
			{
				SetAudioSource();
				this.currentMusic.clip = clip;
				this.currentMusic.loop = false;
				changeMusic = true;
			}
			GameDataMng.UserSetting.SetMusic(1);
		}
		else
		{
			if (ShootManager.instance.currentMusic != null)
			{
				ShootManager.instance.currentMusic.Stop();
			}
			GameDataMng.UserSetting.SetMusic(0);
		}
		
		// The audio setting is read and then written back unchanged as 1 or 0.
		if (GameDataMng.UserSetting.IsAudioEnable())
		{
			GameDataMng.UserSetting.SetAudio(1);
		}
		else
		{
			GameDataMng.UserSetting.SetAudio(0);
		}
	}

    /// <summary>
    /// Only the Running status counts as running; Idle and Transition do not.
    /// </summary>
    public bool IsRunning()
    {
        return gameStatus == ShootStatus.Running;
    }
}
