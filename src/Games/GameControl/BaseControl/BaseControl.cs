using VALBERIO.CommonApp.XML.Functional;
using VALBERIO.GUI.Games.Common;
using VALBERIO.GUI.Games.GamesXMLData;

namespace VALBERIO.GUI.Games.GameControl.BaseControl
{
    /// <summary>
    /// A game's page: its title, caption and message, and one ButtonLabel per Button of its XML.
    /// </summary>
    internal partial class BaseControl : UserControl
    {
        public GamesData GameData;
        public GameX GameX;
        public List<ButtonLabel.ButtonLabel> ButtonsList = new();

        public BaseControl(GamesData gameData, GameX gameX)
        {
            InitializeComponent();
            GameData = gameData;
            GameX = gameX;
            lbTitle.Text = GameX.GameTitle;
            lbCaption.Text = string.Join("\r\n", GameX.Caption ?? new string[0]);
            txtMessage.Text = GameX.DefaultMessage?.Value.TrimMultiString(GameData);
            new Buttons.Add(this);
            SizeChanged += (_sender, _e) => FitControls(false);
        }

        /// <summary>
        /// Lays the page out to its size: title and caption on top, the buttons under them, the
        /// message below. With fitButtons the button panel is first sized to its buttons.
        /// </summary>
        public void FitControls(bool fitButtons)
        {
            if (fitButtons && ButtonsList.Count > 0)
            {
                panelButtons.Height = ButtonsList.Max(button => button.Bottom);
            }
            lbTitle.Location = new Point(3, 3);
            lbCaption.Location = new Point(3, lbTitle.Bottom + 3);
            panelButtons.Location = new Point(3, lbCaption.Bottom + 10);
            panelButtons.Width = Math.Max(Width - 6, 0);
            txtMessage.Location = new Point(3, panelButtons.Bottom + 10);
            txtMessage.Size = new Size(Math.Max(Width - 6, 0), Math.Max(Height - txtMessage.Top - 3, 0));
        }

        /// <summary>
        /// Refreshes the game's paths and every button's status, and sets the main window's web
        /// page button for this game.
        /// </summary>
        public void Activate()
        {
            GameData.Update();
            ButtonsList.ForEach(button => button.UpdateController());
            new Main.ModpackWebPages.ModpackWebPages(GameX.ModpackWebPages, GameX.GameShortTitle).UpdateMainButton();
        }
    }
}
