/*
 * Platform and store helpers for another Android channel. LoginFinish passes only the session,
 * with two empty strings, to StateAccount.LoginGame.
 */
using UnityEngine;

public class ZYPlatformHelper : PlatformHelper {

	public override bool NeedCenter
	{
		get { return true; }
	}

	public override bool NeedBind
	{
		get { return false; }
	}

	public override void LoginFinish(string session)
	{
		StateAccount.instance.LoginGame(string.Empty, string.Empty, session);
	}

}


public class ZYStoreHelper : StoreHelper
{
	private static AndroidJavaClass platHelperJavaClass = null;
	
	// Use this for initialization
	public override void Init ()
	{
		// LocalBuy depends on this static reference, so Init has to run first.
		platHelperJavaClass = new AndroidJavaClass ("com.lorberen.platform.platHelper");
	}
	
	/// <summary>
	/// 本地购买流程
	/// </summary>
	/// <param name="pid">商品代号</param>
	/// <param name="order_id">订单ID</param>
	protected override void LocalBuy (string pid, string order_id)
	{
	    // A non-integer pid makes int.Parse throw; otherwise the number goes to the Java Buy call
	    // as a float after the order id.
	    float money = int.Parse(pid);
		platHelperJavaClass.CallStatic ("Buy", new object[]{ 
			order_id,
			money
		});
	}
}
