/// <summary>
/// Product id of a PItemInfo in the store.
/// </summary>
public enum PEnum
{
}
