/// <summary>
/// How the decoration screens were entered: the fragment button, choosing a piece for an empty
/// slot, or upgrading the piece in a slot.
/// </summary>
public enum EnterType
{
    enterButton,
    choose,
    upgrade,
}
