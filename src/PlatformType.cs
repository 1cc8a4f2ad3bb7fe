/// <summary>
/// Login and store platform; PlatformHelper.PlatType picks the helpers, and its name is sent as "plat".
/// </summary>
public enum PlatformType
{
    None,
    tencent,
    baidu,
    eg,
    mg,
    wg,
    zy,
}
