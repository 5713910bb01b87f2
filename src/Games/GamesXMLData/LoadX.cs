using System.IO;
using System.Xml.Linq;
using VALBERIO.GUI.Common;

namespace VALBERIO.GUI.Games.GamesXMLData
{
    /// <summary>
    /// Loads every game XML file under AppResources\Games\xGames and fills Controls.GamesX.
    /// </summary>
    internal class LoadX
    {
        public static XDocument xGames;

        public LoadX()
        {
            GetFiles();
        }

        // Загрузка файлов из папки xGames в xGames
        void GetFiles()
        {
            // The files hold bare Game elements, so they are wrapped in one VALBERIO root to parse them
            // as a single document.
            string x = "<?xml version=\"1.0\" encoding=\"utf - 8\"?>\r\n<VALBERIO>\r\n";
            foreach (var file in Directory.GetFiles(Path.Combine("AppResources", "Games", "xGames"), "*.xml", SearchOption.AllDirectories))
            {
                // A file with its own XML declaration would break the parse, because the
                // declaration would land inside the root.
                x += $"{File.ReadAllText(file)}\r\n";
            }

            x += "</VALBERIO>";
            xGames = XDocument.Parse(x);

            foreach (XElement xGame in xGames.Element("VALBERIO").Elements("Game"))
            {
                Controls.GamesX.Add(new GameX(xGame));
            }
        }
    }
}
