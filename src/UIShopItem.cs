using UnityEngine;

/// <summary>
/// Shop confirmation popup; confirming only hides root.
/// </summary>
public class UIShopItem : MonoBehaviour
{
	public GameObject root;
	
	private GameObject buttonConfirm;
	
	// Use this for initialization
	void Start ()
	{
		buttonConfirm = GenericHelper.FindChildByName(root, "ButtonConfirm", true);
		UIEventListener.Get(buttonConfirm).onClick = OnConfirm;
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	private void OnConfirm (GameObject go)
	{
		root.SetActive(false);
	}
}
