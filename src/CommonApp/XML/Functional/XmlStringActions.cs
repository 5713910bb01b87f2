using VALBERIO.CommonApp.Misc.Functional;
using VALBERIO.GUI.Games.Common;

namespace VALBERIO.CommonApp.XML.Functional
{
    internal static class XmlStringActions
    {
        /// <summary>
        /// Text of an XML element as shown: each line trimmed, Windows line breaks, tags replaced.
        /// </summary>
        public static string TrimMultiString(this string text, GamesData gamesData)
        {
            return string.Join("\r\n", text.Trim().Split('\n').Select(line => line.Trim())).ReplacerString(gamesData);
        }
    }
}
