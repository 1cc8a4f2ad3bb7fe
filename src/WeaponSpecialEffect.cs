/// <summary>
/// Weapon special addition type (WeaponData.specialAdditionType): 0 gives score for enemy kills.
/// </summary>
public enum WeaponSpecialEffect
{
    Score = 0
}
