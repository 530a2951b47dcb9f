namespace H.Games.Ski2D.Translations
{
    /// <summary>
    /// Texts shown by the game. The game ships one language, so a key is its own English text.
    /// </summary>
    public static class TranslatedText
    {
        public static string GetTranslatedText(string key)
        {
            return key;
        }
    }
}
