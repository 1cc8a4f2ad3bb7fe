/*
 * Inspector settings for a weapon card list: card prefab, list type and card size; Start and
 * Update are empty.
 */
using UnityEngine;

[AddComponentMenu("UI/Weapon Scroll")]
public class WeaponScroll : MonoBehaviour
{
	public enum WeaponListType
	{
		WeaponListDefault = 0,
		WeaponListShoot,
	}
	
	public GameObject m_weaponCard;
	public WeaponListType m_weaponlist;
	public float m_cardWidth;
	public float m_cardHeight;
	private GameObject _gameObject;

	void Start()
	{
	}

	void Update()
	{
	}
}
