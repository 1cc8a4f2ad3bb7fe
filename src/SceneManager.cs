/*
 * Switches Unity scenes either directly or through a PreLoading scene. The target name is kept in
 * the static nextScene so that GotoNextSceneFromPreLoading can later start an asynchronous load of
 * it.
 */
using UnityEngine;

public class SceneManager : ScriptableObject
{   
	public const string kMainMenuScene = "MainMenu";
	public const string kGameScene = "ShootLevel_2_1";
	public const string kGameStart = "GameStart";
	private const string kPreLoadingScene = "PreLoading";
	private static SceneManager mShare;    
    public static string nextScene;
    
    public static SceneManager Share
    {
        get
        {
            return mShare ?? (mShare = ScriptableObject.CreateInstance<SceneManager>());
        }
    }
    
	public void GotoNextSceneViaPreLoading( string nextSceneName )
	{
		// Time scale is global and persists across scene loads, so it is reset to 1 here to undo
		// any pause.
		Time.timeScale = 1.0f;
		nextScene = nextSceneName;
		Application.LoadLevel( kPreLoadingScene );
	}

    public void GotoNextScene(string nextSceneName)
    {
		if( Application.loadedLevelName == nextSceneName )
		{
			return;
		}
        Application.LoadLevel(nextSceneName);        	
    }

	public AsyncOperation GotoNextSceneFromPreLoading()
	{
		return Application.LoadLevelAsync( nextScene );
	}
}
