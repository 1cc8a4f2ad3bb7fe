/// <summary>
/// The costume in use; values are costume ids ((role + 1) * 1000 + k).
/// </summary>
public enum CharacterCurrent
{
}
