/*
 * Walks a fixed list of map pieces as the player moves forward and switches off the piece left
 * behind. Start takes the first entry of m_maps and treats m_spawnMap as the previous piece, and
 * each frame Update compares the player's z with the current piece's origin.
 */
using UnityEngine;

[AddComponentMenu("Map/Map Level")]
public class MapLevel : MonoBehaviour {
	public static MapLevel instance;
	public GameObject[] m_maps;
	public GameObject m_spawnMap;
	public float levelLength;
	int	 d_curMap;
	Vector3 d_curPos;
	GameObject d_lastmap;
	
	void Awake() {
		instance = this;
	}
	
	// Use this for initialization
	void Start () {
		d_curMap = 0;
		d_curPos = m_maps[d_curMap].transform.position;
		d_lastmap = m_spawnMap;
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 playerPos = ShootManager.instance.playerTransform.position;
		// Advances once the player is 20 units past the current piece, e.g. a piece at z 100
		// switches above z 120. The last piece is never advanced past, so the modulo never wraps.
		if (d_curMap < m_maps.Length - 1 && playerPos.z > d_curPos.z + 20) {
			//关闭已经走过的一段地图
			d_lastmap.SetActive(false);
			d_lastmap = m_maps[d_curMap];
			d_curMap = (d_curMap+1)%m_maps.Length;
			d_curPos = m_maps[d_curMap].transform.position;
		}
	}
}
