/*
 * Application-wide static state shared by the GUI: the main window, the game control currently
 * shown, the loaded game lists and two switches read elsewhere.
 */
using VALBERIO.GUI.Games.GameControl;
using VALBERIO.GUI.Games.GameControl.BaseControl;
using VALBERIO.GUI.Games.GamesXMLData;
using VALBERIO.GUI.Main;
using System.Collections.Generic;

namespace VALBERIO.GUI.Common
{
    internal static class Controls
    {
        public static MainWindow mainWindow;
        public static BaseControl ActiveGameControl;
        public static List<GameX> GamesX = new List<GameX>();
        public static List<Game> Games = new List<Game>();
        public static bool ControllersEnabled = true;
        public static bool OptionalModsControlActive = false;
    }
}
