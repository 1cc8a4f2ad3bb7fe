/// <summary>
/// Activity ids of the Activity table (UIActivity: 1 run, 2 login, 3 first charge, 4 recharge,
/// 5 draw, 6 power, 7 sign-in).
/// </summary>
public static class ActivityIDEnums
{
    public const int EVERY_ENERGY = 1;
    public const int TOTAL_LANDING = 2;
    public const int CHARGE_DIAMOND = 4;
    public const int DRAW_BY_DIAMOND = 5;
    public const int SIGN_IN = 7;
}
