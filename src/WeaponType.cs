/// <summary>
/// Player weapon ids as (WeaponType)WeaponData.id; they pick run and kill animations.
/// </summary>
public enum WeaponType
{
    Null,
    WeaponBanana,
    WeaponBubble,
    WeaponCandy,
    WeaponCarrot,
    WeaponEgg,
    WeaponNewBanana,
    WeaponPump,
    WeaponPumpgun,
    WeaponSnow,
    WeaponStar
}
