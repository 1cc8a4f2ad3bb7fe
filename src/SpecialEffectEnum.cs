/// <summary>
/// Weapon special addition types after score (0), obstacle score (1) and gold (2).
/// </summary>
public enum SpecialEffectEnum
{
    FreeRevive = 3
}
