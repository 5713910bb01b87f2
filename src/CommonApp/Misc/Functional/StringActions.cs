/*
 * Substitutes a game's tag values into texts and checks a text against a set of allowed
 * characters.
 */
using VALBERIO.GUI.Games.Common;
using VALBERIO.GUI.Games.GameControl;

namespace VALBERIO.CommonApp.Misc.Functional
{
    internal static class StringActions
    {
        /// <summary>
        /// Puts the game's values in place of its tags, such as {GamePath}.
        /// </summary>
        public static string ReplacerString(this string text, GamesData gamesData)
        {
            // Only a GameData instance has tags; any other GamesData, or a null text, comes back
            // unchanged.
            if (text == null || gamesData is not GameData gameData) { return text; }
            foreach (var tag in gameData.ReplacedTags)
            {
                text = text.Replace(tag.Key, tag.Value);
            }
            return text;
        }

        public static string[] ReplacerArray(this string[] texts, GamesData gamesData)
        {
            return texts.Select(text => text.ReplacerString(gamesData)).ToArray();
        }

        public static bool HasOnlyValidChars(string text, string allowedChars)
        {
            // Every character must appear in allowedChars, matched by case; an empty text passes.
            return text.All(allowedChars.Contains);
        }
    }
}
