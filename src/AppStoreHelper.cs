/*
 * Store helper with an empty Init; LocalBuy maps product id "3" to item string "pwyz0030".
 */
using UnityEngine;

public class AppStoreHelper : StoreHelper
{
	public AppStoreHelper()
	{
		
	}
	
	// 初始化商店
	public override void Init()
	{}
	
	protected override void LocalBuy(string pid,string order_id)
	{
		int index = int.Parse (pid) * 10;
		string itemId = "pwyz" + index.ToString("D4");
	}
}
