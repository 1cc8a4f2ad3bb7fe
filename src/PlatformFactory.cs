/*
 * Builds one PlatformHelper subclass, chosen by PlatformHelper.PlatType, on the first call and
 * caches it in a static field, so later calls return that same instance and changes to PlatType
 * made after that call have no effect.
 */
using UnityEngine;

public class PlatformFactory 
{
    private static PlatformHelper platformHelper;

    public static  PlatformHelper getPlatformHelper()
    {
        // An unmatched PlatType only logs an error and leaves the field null, so this call returns
        // null and the next call tries again.
        if (null == platformHelper)
        {
            switch (PlatformHelper.PlatType)
            {
                case PlatformType.None:
                    platformHelper = new PlatformHelper();
                    break;
                case PlatformType.zy:
                    platformHelper = new ZYPlatformHelper();
                    break;
                case PlatformType.wg:
                    platformHelper = new WGPlatformHelper();
                    break;
				case PlatformType.mg:
					platformHelper = new MGPlatformHelper ();
					break;
				case PlatformType.baidu:
                    platformHelper = new BaiduPlatformHelper();
                    break;
                case PlatformType.tencent:
                    platformHelper = new TencentPlatformHelper();
                    break;
                case PlatformType.eg:
                    platformHelper = new EGPlatformHelper();
                    break;
				default:
					Debug.LogError ("GameConfig.PlatformType not found");
					break;
             }
        }
        return platformHelper;
    }
}
