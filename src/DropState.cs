/// <summary>
/// Pickup life cycle: hidden until the player comes within display distance, then shown.
/// </summary>
public enum DropState
{
    Inactived,
    Idle
}
