/// <summary>
/// Checks text a player types (chat lines, nicknames): bad words are filtered out and the text is
/// cut to MAX_LENGTH characters.
/// </summary>
public static class ChatDetailCheckController
{
    public const int MAX_LENGTH = 100;

    public static string DetailCheck(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return string.Empty;
        }
        text = KeywordFilterManager.Instance.Filter(text);
        if (text.Length > MAX_LENGTH)
        {
            text = text.Substring(0, MAX_LENGTH);
        }
        return text;
    }
}
