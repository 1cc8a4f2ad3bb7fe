/*
 * Sets up the main menu scene: forces portrait orientation, loads the portrait UI prefab named
 * after the current scene, then empties every object pool.
 */
using UnityEngine;
using PathologicalGames;


[AddComponentMenu("Manager/Main Menu Manager")]
public class MainMenuManager : MonoBehaviour {
	public static MainMenuManager instance;
	public static bool isLoading = true;
	void Awake()
	{
			Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = false;
		
			if(Screen.orientation != ScreenOrientation.Portrait && Screen.orientation != ScreenOrientation.PortraitUpsideDown)
				Screen.orientation = ScreenOrientation.Portrait;
			
			instance = this;
	}
	
	
	void Start()
	{
		Application.targetFrameRate = 60;
		
		// load platform scene
		string scene = "UI/Prefab/pf" + Application.loadedLevelName;
			scene += "_Portrait";
		
		// For example, scene Menu gives UI/Prefab/pfMenu_Portrait. A prefab must exist at that
		// path, or sceneObj is null and Instantiate fails.
		GameObject sceneObj = (Resources.Load (scene) as GameObject);
		GameObject ui = UnityEngine.Object.Instantiate (sceneObj) as GameObject;
		// Renaming drops the (Clone) suffix that Instantiate adds.
		ui.name = sceneObj.name;
		
		ClearMapInGame();
	}
	

	
	void StartDownload()
	{
		FileManager.Get().GetVersion();
	}


	
	public void SetAudio(bool enable)
	{
		if(audio)
		{
			if(enable)
				audio.Play();
			else
				audio.Stop();
		}
	}
	
	
	void ClearMapInGame()
	{
		PoolManager.Pools.DestroyAll();
	}
}
