using System;

/// <summary>
/// Reads back save text that the game hides from a reader. No decoder is written here: plain
/// JSON passes through unchanged, hidden text is refused (the caller then falls back to defaults).
/// </summary>
public static class GameEncrypt
{
    public static string decrypt(string text)
    {
        string t = text.TrimStart();
        if (t.StartsWith("{") || t.StartsWith("["))
            return text;
        throw new NotSupportedException("hidden save text is not decoded");
    }
}
