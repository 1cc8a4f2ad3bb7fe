using UnityEngine;


public class TencentStoreHelper : StoreHelper
{
	
	private static AndroidJavaClass platHelperJavaClass = null;

	// Use this for initialization
	public override void Init ()
	{
		// Init must run before LocalBuy, which calls through this static handle.
		platHelperJavaClass = new AndroidJavaClass ("com.lorberen.platform.platHelper");
	}

	/// <summary>
	/// 本地购买流程
	/// </summary>
	/// <param name="pid">商品代号</param>
	/// <param name="order_id">订单ID</param>
	protected override void LocalBuy (string pid, string order_id)
	{
		// The product code must be an integer string; it is parsed as an int and passed to the
		// Java side as a float amount, so a non-numeric pid throws.
		float money = int.Parse(pid);
		platHelperJavaClass.CallStatic ("Buy", new object[]{ 
			order_id,
			money
		});
	}
}
