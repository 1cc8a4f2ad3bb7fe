/*
 * Draws one character slot: Init stores the role and finds its lock marker, and Show refreshes the
 * lock from the user's current role data and the weapon from the selected weapon.
 */
using UnityEngine;

public class UICharacterItem : MonoBehaviour
{
	GameObject uiLock;
	RoleInfo roleInfo = null;
	
	GameObject weaponLeft;
	GameObject weaponRight;
	int lastWpID = -1;
	
	public void Init(RoleInfo roleInfo)
	{
		this.roleInfo = roleInfo;
		uiLock = GenericHelper.FindChildByName(gameObject, "locked", true);
	}
	
	public void Show(bool isSelected)
	{
		// UI表现上 isSelected没用
		
		ShowLock();
		ShowCharater();
		ShowWeapon();
	}
	
	void ShowCharater()
	{
	}
	
	void ShowLock()
	{
		// 解锁一次就不会在上锁了
		roleInfo = UserInfoUtil.GetOneRoleInfo(this.roleInfo.ID);
		// The role is fetched again by ID, so the lock follows the user's current data rather than
		// the object given to Init.
		uiLock.SetActive(!roleInfo.IsUnLock());
	}
	
	void ShowWeapon()
	{
		WeaponData wpData = GameRuntimeData.GetPlayerWeaponSelected();
		
		// lastWpID starts at -1, so the first Show builds the weapon unless the id is -1; later
		// calls rebuild only when the selected weapon id changes.
		if (lastWpID == wpData.id) return;
		
		lastWpID = wpData.id;
		
		ClearWeapon();
		
		GameObject prefab = Resources.Load<GameObject>(wpData.prefabUI);
		ShowOneWeapon(prefab, ref weaponRight, "main_hand");
		
		if (wpData.offHand)
		{
			ShowOneWeapon(prefab, ref weaponLeft, "off_hand");
		}
	}
	
	void ShowOneWeapon(GameObject prefab, ref GameObject weapon, string name)
	{
	}
	
	void ClearWeapon()
	{
		if (weaponLeft) Destroy(weaponLeft.gameObject);
		if (weaponRight) Destroy(weaponRight.gameObject);
	}
	
	public void Clear()
	{
		ClearWeapon();
		
		Destroy(this);
	}
}
