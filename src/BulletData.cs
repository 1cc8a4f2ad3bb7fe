/// <summary>
/// What a virtual bullet needs from its gun: speed, shown range and damage.
/// </summary>
public class BulletData
{
    public float speed;
    public float range;
    public float damage;
}
