/// <summary>
/// Tab ids of StateCharge, which are also the ChargeConfig product ids (1 gold, 2 diamond).
/// </summary>
public static class ChargeType
{
    public const int NewGold = 1;
    public const int NewDiamond = 2;
}
