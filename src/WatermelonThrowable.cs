/*
 * Launches a watermelon from spawnPoint toward the aim point, tilted up by the cone angle, and
 * passes it the weapon data.
 */
using UnityEngine;

public class WatermelonThrowable : Launcher 
{
	public Transform spawnPoint;

	protected override void CreateObj () {
		Vector3 target; bool aimed;
		GSModuleScore.instance.HitDetermine(weaponData.GetBaseData().range, out target, out aimed);
		Quaternion shootDir = Quaternion.FromToRotation(Vector3.forward, target - spawnPoint.position);
		
		//设定一个称为coneAngle的自定义发射角度值 赋值给新creat出来的obj
		Quaternion coneAngle = Quaternion.Euler(-Mathf.Abs(weaponData.GetBaseData().coneAngle), 0, 0); 
		// The absolute value keeps the tilt upward whatever the sign of coneAngle.
		shootDir *= coneAngle;

		GameObject obj = Spawner.Spawn (this.obj, spawnPoint.position, shootDir);

		Watermelon m = obj.GetComponent<Watermelon>();
		m.Config(weaponData);
	}
}
