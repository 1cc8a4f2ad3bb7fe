/*
 * Test bootstrap for a shooting scene. Start registers the static instance and creates fresh
 * battle data. It spawns the player prefab of the selected costume, gives it the selected role's
 * data and copies that role's speed into the battle info. Finally it sets the status to Idle.
 */
using UnityEngine;

[AddComponentMenu("Shoot/Shoot Manager")]
public class MapTest : MonoBehaviour{

	public static MapTest instance{get;set;}

    public ShootStatus gameStatus { get; set; }

	public GameObject playerGameObject { get; set;}
	public Transform playerTransform{get;set;}
	public PlayerShoot playerScript{get;set;}

	// Use this for initialization
	void Start () {
		instance = this;
		GameDataMng.BattleInfo = new BattleInfo();
		// Only when no user is loaded does it initialize the app, the game info and the database,
		// then create a user named "Test" with the loaded settings.
		if(GameDataMng.UserInfo == null){
			AppInfo.Get().Init();
			GameDataMng.GameInfo = new GameInfo();
			Database.instance.myInit();
			GameDataMng.UserInfo = new UserInfo("Test");
            GameDataMng.UserSetting = Setting.Load();
		}

         PlayerData data = UserInfoUtil.GetRoleSelected();
         int costumeIndex = GameDataMng.UserInfo.currentSelectCostume;
         string prefabName = GameDataMng.GameInfo.CostumeConfigs[costumeIndex].gamePrefab;
         GameObject mouldPrefab = Resources.Load<GameObject>(prefabName);
         playerGameObject = Instantiate(mouldPrefab) as GameObject;
         if (playerGameObject != null)
         {
             playerGameObject.name = mouldPrefab.name;
             playerTransform = playerGameObject.transform;
             playerScript = playerGameObject.GetComponent<PlayerShoot>();
         }
		playerScript.playerData = data; 
		GameDataMng.BattleInfo.Speed = playerScript.playerData.speed;
		this.gameStatus = ShootStatus.Idle;
	}

	public void SetAudio(bool enable){
        
	}
}
