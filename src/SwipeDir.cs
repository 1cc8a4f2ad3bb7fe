/// <summary>
/// Swipe direction values: None, then the four screen directions.
/// </summary>
public enum SwipeDir
{
    None,
    Left,
    Right,
    Up,
    Down
}
