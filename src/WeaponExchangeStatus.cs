/// <summary>
/// Whether the Arsenal has swapped the current weapon for another.
/// </summary>
public enum WeaponExchangeStatus
{
    noExchanged,
    hasExchanged,
}
