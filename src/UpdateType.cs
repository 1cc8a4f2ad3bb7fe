/// <summary>
/// Update policy of a file in the index (stored as a byte).
/// </summary>
public enum UpdateType : byte
{
    ForceUpdate = 1,
}
