/*
 * Confirms purchases by polling: OnSucceed queues the current orderId once, Update ticks each
 * queued order and calls ConfirmOrder when its timer runs out, and ConfirmCallback passes a
 * successful reply to the base class and drops the order, or else retries.
 */
using UnityEngine;
using System.Collections.Generic;
using LitJson;

public class PItemInfo
{
	public PEnum PEnum;
	public string PName;
	public string Desc;
	public float Price;
	public int Diamond;
}

//购买订单
public class PassiveOrder
{
	public string OrderId;
	public string TradeTime;
	
	private float delay;
	
	private int cnt;
	private bool inCheck;
	
	/// <summary>
	/// Fires once when the delay drops below zero, then stays false until Reset; a new order starts
	/// at delay 0, so its first tick fires.
	/// </summary>
	public bool OnUpdate(float delta)
	{
		if(inCheck)return false;
		delay -= delta;
		if(delay < 0)
		{
			
			inCheck = true;
			return true;
		}
		return false;
	}
	
	/// <summary>
	/// Reschedules a check in 5 seconds; calls one to nine return true, the tenth returns false and
	/// the order is dropped.
	/// </summary>
	public bool Reset()
	{
		cnt++;
		if(cnt < 10)
		{
			delay = 5f;
			inCheck = false;
			return true;
		}
		return false;
	}

	public override bool Equals (object obj)
	{
		var po = obj as PassiveOrder;
		if(po != null)return po.OrderId == OrderId;
		return false;
	}

	public override int GetHashCode ()
	{
		return base.GetHashCode ();
	}
}

public class PassiveStoreHelper : StoreHelper
{
	private List<PassiveOrder> passOrders = new List<PassiveOrder>();
	public override void OnSucceed (string note)
	{
		var po = passOrders.Find(n=>n.OrderId == orderId);
		if(po == null)
		{
			po = new PassiveOrder(){OrderId = orderId};
			passOrders.Add(po);
		}
	}
	
	protected override void ConfirmCallback (JsonData msg)
	{
		string orderid = (string)msg["orderId"];
		var comp = passOrders.Find(n=>n.OrderId == orderid);
		if(comp == null)return;
		if(Utility.WebSucceed(msg))
		{
			
			base.ConfirmCallback (msg);
			passOrders.Remove(comp);
		}
		else
		{
			if(comp.Reset() == false)
			{
				passOrders.Remove(comp);
			}
		}
	}
	
	public override void OnFailed (string note)
	{
	}
	
	void Update ()
	{
		foreach(var po in passOrders)
		{
			if(po.OnUpdate(Time.deltaTime))
			{
				ConfirmOrder(po.OrderId);
			}
		}
	}
}
