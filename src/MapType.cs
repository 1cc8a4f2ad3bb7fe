/// <summary>
/// A map kind whose only value is EMPTY.
/// </summary>
public enum MapType
{
    EMPTY
}
