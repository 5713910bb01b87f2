/*
 * Wraps one games-data entry: the constructor picks a view to build from the entry's Type string,
 * and ShowControl later puts that view in the main window's games panel. A "Game" entry gets game
 * data plus a game view, and a "ModpacksChecksums" entry gets a checksum view. Any other Type
 * builds nothing and shows nothing.
 */
using VALBERIO.CommonApp.AppLang;
using VALBERIO.GUI.Games.GamesXMLData;
using VALBERIO.GUI.Games.GameControl.BaseControl;
using VALBERIO.GUI.Games.Common;
using VALBERIO.GUI.ModpacksChecksums;
using System.Windows.Forms;
using System.Drawing;
using VALBERIO.GUI.Common;

namespace VALBERIO.GUI.Games.GameControl
{
    internal class Game
    {
        public int? GameIndex;
        private GameX GameX;
        private GamesData GameData;
        private BaseControl.BaseControl BaseControl;
        private CoreControl ModpacksChecksums;

        public Game(GameX gameX)
        {
            GameX = gameX;
            // Only one set of views is built, so for a "Game" entry ModpacksChecksums stays null,
            // and for a "ModpacksChecksums" entry GameData and BaseControl stay null.
            switch (GameX.Type)
            {
                case "Game":
                    GameData = new GameData(GameX);
                    BaseControl = new BaseControl.BaseControl(GameData, GameX);
                    break;
                case "ModpacksChecksums":
                    ModpacksChecksums = new CoreControl(GameX);
                    break;
            }
        }

        public void ShowControl()
        {
            // This switches on the same Type as the constructor, so each branch uses only the view
            // that was built.
            switch (GameX.Type)
            {
                case "Game":
                    ShowGameControl();
                    break;
                case "ModpacksChecksums":
                    ShowModpacksChecksums();
                    break;
            }
        }

        public void ShowGameControl()
        {
            Controls.mainWindow?.panelGames.Controls.Clear();
            Controls.mainWindow?.panelGames.Controls.Add(BaseControl);
            // The panel was emptied first, so only this view is shown. The view sits at (5,5) and
            // is 10 pixels smaller than the panel, which leaves a 5-pixel margin: an 800x600 panel
            // gives a 790x590 view.
            BaseControl.Location = new Point(5, 5);
            BaseControl.Size = new Size(Controls.mainWindow.panelGames.Width - 10, Controls.mainWindow.panelGames.Height - 10);
            // Anchoring on all four sides makes the view follow the panel's size after this first
            // sizing.
            BaseControl.Anchor =
            (
                AnchorStyles.Top |
                AnchorStyles.Bottom |
                AnchorStyles.Left |
                AnchorStyles.Right
            );
            // When the game has no name, the caption falls back to "VALBERIO".
            Controls.mainWindow.AppCaption(GameData.GameName ?? "VALBERIO");
            // The view is stored as the active game control, and ShowModpacksChecksums clears it
            // again.
            Controls.ActiveGameControl = BaseControl;
            Controls.ActiveGameControl.FitControls(true);
            Controls.ActiveGameControl.Activate();
        }

        public void ShowModpacksChecksums()
        {
            Controls.mainWindow?.panelGames.Controls.Clear();
            // No game view is active while the checksum view is shown.
            Controls.ActiveGameControl = null;
            Controls.mainWindow?.panelGames.Controls.Add(ModpacksChecksums);
            ModpacksChecksums.Location = new Point(5, 5);
            ModpacksChecksums.Size = new Size(Controls.mainWindow.panelGames.Width - 10, Controls.mainWindow.panelGames.Height - 10);
            ModpacksChecksums.Anchor =
            (
                AnchorStyles.Top |
                AnchorStyles.Bottom |
                AnchorStyles.Left |
                AnchorStyles.Right
            );
            Controls.mainWindow.AppCaption(Strings.TextString.ModpacksCheck);
        }
    }
}
