/// <summary>
/// State of a downloadable file in the index (stored as a byte).
/// </summary>
public enum FileState : byte
{
    None,
    NotExist,
    Old,
    Download,
    Checked,
    Removed,
}
