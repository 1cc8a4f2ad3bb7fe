/// <summary>
/// How an enemy was killed; picks its death animation and effect.
/// </summary>
public enum BarrierKilledType
{
    None,
    ByWeapon,
    BySkill,
    ByCharge
}
