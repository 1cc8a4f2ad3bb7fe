using UnityEngine;

/// <summary>
/// Return hides root and reactivates preScene; both must be assigned in the inspector.
/// </summary>
public class UICharacterUpgrade : MonoBehaviour
{

	public GameObject root;
	public GameObject preScene;

	private GameObject buttonReturn;
	// Use this for initialization
	void Start ()
	{
		Init();
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void Init()
	{
		buttonReturn = GenericHelper.FindChildByName(root, "Button - Return", true);
		UIEventListener.Get(buttonReturn).onClick = OnReturnCharacter;
	}

	void OnReturnCharacter(GameObject go)
	{
		root.SetActive(false);
		preScene.SetActive(true);
	}
}
