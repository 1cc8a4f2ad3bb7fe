/*
 * A finish-line pickup that blocks input and ends the mission when collected. It is not destroyed,
 * and magnets do nothing to it.
 */
using UnityEngine;

[AddComponentMenu("Drop/Terminal")]
public class Terminal : Drop
{
	void Start()
	{
		InitDrop();
		m_collectBox.SetActive(true);
	}

	protected override void CustomCollect(GameObject go)
	{
		ShooterInput.Instance.AcceptInput = false;
		GSPanelMain.instance.OnMissionFinish();
	}

	protected override void CustomMagnet(GameObject go)
	{
	}
}
