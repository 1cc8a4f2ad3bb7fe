using UnityEngine;

/// <summary>
/// Daily sign-in panel; collecting the reward hides sign-in and loading and shows the notice panel.
/// </summary>
public class UISignin : MonoBehaviour
{
	public GameObject buttonGet;
	
	public GameObject signinScene;
	public GameObject loadingScene;
	
	public GameObject noticeScene;
	
	// Use this for initialization
	void Start ()
	{
		UIEventListener.Get(buttonGet).onClick = OnGetReward;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	private void OnGetReward (GameObject go)
	{
		Debug.Log("button");

        signinScene.SetActive(false);
        loadingScene.SetActive(false);
        noticeScene.SetActive(true);
	}
}
