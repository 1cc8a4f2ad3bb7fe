/*
 * Pulls its object toward the player each frame, but only when GameScore held key 2005 at Start
 * and the player's own magnet is not active. The world-space direction is turned into local space,
 * because Translate moves in local space by default, so the object still moves straight at the
 * player. Once the player is ahead of it in z, it is destroyed after 0.2 seconds.
 */
using UnityEngine;

public class MagnetEffect : MonoBehaviour {

	bool 		hasMagnetEffect;			//有磁人技能
	float       d_magnetSpeed = 30f;
	
	void Start () 
	{
		if (GameScore.isContainsKey(2005))
			hasMagnetEffect = true;
	}
	
	void Update () 
	{
		if(hasMagnetEffect && !PlayerSkill.Share.d_hasMagnet)
		{
			Vector3 	toward_drop = ShootManager.instance.playerTransform.position - transform.position;
			
			if(toward_drop.normalized.z > 0)
				Destroy(gameObject, 0.2f);
			
			toward_drop = transform.InverseTransformDirection(toward_drop);
			toward_drop.Normalize();
			
			// If the speed is below 30 it eases back toward 30; otherwise it is held at exactly
			// 30.
			if(d_magnetSpeed < 30f)
			{
				d_magnetSpeed = Mathf.Lerp(d_magnetSpeed, 30f, 10f * Time.deltaTime);
			}else{
				d_magnetSpeed = 30f;
			}

			transform.Translate(toward_drop * d_magnetSpeed * Time.deltaTime);
		}
	}
}
