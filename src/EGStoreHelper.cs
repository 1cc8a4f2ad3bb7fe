/*
 * Sends purchases to the Android Java helper class, whose handle is this class's own static field
 * and stays null until Init runs.
 */
using UnityEngine;

public class EGStoreHelper : StoreHelper
{
    private static AndroidJavaClass platHelperJavaClass = null;

    public override void Init()
    {
        platHelperJavaClass = new AndroidJavaClass("com.lorberen.platform.platHelper");
    }

    protected override void LocalBuy(string pid, string order_id)
    {
        // Amount comes straight from the product id, which must therefore be an integer string
        // such as "6".
        float amount =int.Parse( pid);
        platHelperJavaClass.CallStatic("Buy", order_id,amount);
    }

}
