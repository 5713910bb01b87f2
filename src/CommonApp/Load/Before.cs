using VALBERIO.CommonApp.Configs;
using VALBERIO.GUI.Common;
using VALBERIO.GUI.Games.GamesXMLData;
using VALBERIO.GUI.Main;
using VALBERIO.GUI.Main.treeGamesList;

namespace VALBERIO.CommonApp.Load
{
    /// <summary>
    /// Everything that must be ready before the main window runs: the settings, the window, the
    /// game definitions and the game tree.
    /// </summary>
    internal class Before
    {
        public Before()
        {
            Config.Load();
            Controls.mainWindow = new MainWindow();
            new LoadX();
            new Actions();
        }
    }
}
