/// <summary>
/// Activity points a daily deed gives; the seven deeds of UserInfo add up to the 100 that
/// StateTask rewards.
/// </summary>
public enum ActiveAmount
{
    StartGame = 10,
    BuyItem = 15,
    UpgradeWeapon = 15,
    UpgradeRole = 15,
}
