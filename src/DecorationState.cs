/// <summary>
/// What the player has of a decoration: nothing, fragments, or the whole piece.
/// </summary>
public enum DecorationState
{
    noen,
    fragement,
    complete,
}
