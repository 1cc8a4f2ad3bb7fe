/*
 * Base class for rideable drops. It gives subclasses empty animation hooks and DropVehicle to
 * override, a magnet response that only sets d_magneted, and InitVehicle, which routes the trigger
 * of the VehicleBox child to CustomVehicle. Subclasses call InitVehicle after InitDrop.
 */
using UnityEngine;

public class Vehicle : Drop 
{
	public virtual void OnAnimateDrive()
	{
		
	}

	public virtual void OnAnimateStart()
	{
		
	}

	public virtual void OnAnimateEnd()
	{

	}

	public virtual void OnAnimateHit()
	{
		
	}
	public virtual void OnAnimateDie()
	{
		
	}

	protected override void CustomMagnet(GameObject go)
	{
		// Only the flag is set, so the vehicle is not pulled toward the player.
		d_magneted = true;
	}

	public virtual void DropVehicle()
	{
	}

	protected void InitVehicle()
	{
		vehicleBox = GenericHelper.FindChildByName(gameObject, "VehicleBox");
		if(vehicleBox != null)
		{
			TriggerBox triggerBox = vehicleBox.GetComponent<TriggerBox>();
			if(triggerBox.triggerSignals == null)
				triggerBox.triggerSignals = OnVehicleTrigger;
			else
				triggerBox.triggerSignals += OnVehicleTrigger;
		}
		
		// The model starts 50 units up with its collect box off, and DropVehicle in subclasses
		// brings both back.
		Vector3 _local2 = m_model.transform.localPosition;
		m_model.transform.localPosition = new Vector3 (_local2.x, _local2.y +50, _local2.z);
		m_collectBox.SetActive(false);
	}

	private void OnVehicleTrigger(string tag, GameObject other)
	{
		// Only the Vehicle tag with a non-null object reaches CustomVehicle.
		if(tag == "Vehicle" && other != null)
		{
			CustomVehicle(other);
		}
	}

	public string vehicleName;

	public GameObject hintModel;
	protected GameObject vehicleBox;
}
