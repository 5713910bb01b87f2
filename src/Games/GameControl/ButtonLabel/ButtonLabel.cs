/*
 * Shows one game-page button with a status icon and message to its right, and runs the button's
 * configured action when clicked. The constructor builds a Controller from the button's element
 * and ties FitControls to the button's size changes, so the icon and label follow the button.
 * UpdateController copies the controller's result into the label, tooltip and icon, then lays them
 * out again, because showing or hiding the icon moves the label. The OptionalMods action swaps
 * this page in the games panel for the optional-mods screen.
 */
using VALBERIO.GUI.Games.Common;
using VALBERIO.GUI.Games.Common.Controllers;
using VALBERIO.GUI.Games.GameControl.ButtonLabel.ButtonActions;
using VALBERIO.GUI.Games.GamesXMLData;
using VALBERIO.Properties;

namespace VALBERIO.GUI.Games.GameControl.ButtonLabel
{
    /// <summary>
    /// One button of a game page with its controller status: an ok or wrong icon and the short
    /// message, the long one as tooltip. A click runs the button's action.
    /// </summary>
    internal partial class ButtonLabel : UserControl
    {
        public ButtonX ButtonX;
        public BaseControl.BaseControl BaseControl;
        public Controller Controller;
        private OptionalMods.CoreControl OptionalModsControl;
        /// <summary>
        /// Set only by UpdateController; until the first update it stays false, so FitControls
        /// places the label straight after the button.
        /// </summary>
        private bool ShowIcon;

        public ButtonLabel(ButtonX buttonX, BaseControl.BaseControl baseControl)
        {
            InitializeComponent();
            ButtonX = buttonX;
            BaseControl = baseControl;
            Controller = new Controller(baseControl, buttonX.XButton);
            // btnButton is AutoSize, so its width follows its text; without this handler a text
            // change would leave the icon and label overlapping or adrift.
            btnButton.SizeChanged += (_sender, _e) => FitControls();
            FitControls();
        }

        private void FitControls()
        {
            // Centres the icon on the button, 6 px to its right: with the button at top 3 and
            // height 32, and the icon 24 high, the icon top is 3 + (32 - 24) / 2 = 7.
            picStatus.Location = new Point(btnButton.Right + 6, btnButton.Top + (btnButton.Height - picStatus.Height) / 2);
            // With the icon hidden, the label takes the icon's slot 6 px after the button.
            int labelX = ShowIcon ? picStatus.Right + 6 : btnButton.Right + 6;
            lbMessage.Location = new Point(labelX, btnButton.Top + (btnButton.Height - lbMessage.Height) / 2);
        }

        /// <summary>
        /// Runs the controller checks again and shows their result, while controllers are enabled.
        /// </summary>
        public void UpdateController()
        {
            // When controllers are off, the label, tooltip and icon keep whatever they showed
            // before.
            if (!GUI.Common.Controls.ControllersEnabled) { return; }
            Controller.Update();
            lbMessage.Text = Controller.MsgShort;
            toolTip.SetToolTip(lbMessage, Controller.MsgLong);
            picStatus.Image = Controller.Result ? Resources.ok : Resources.wrong;
            // The icon shows only when the button does not opt out and its element has at least
            // one Controller child; otherwise only the message is shown.
            ShowIcon = !ButtonX.NoControllerIcon && ButtonX.XButton.Elements("Controller").Any();
            picStatus.Visible = ShowIcon;
            FitControls();
        }

        private void btnButton_Click(object sender, EventArgs e)
        {
            // An Action value not listed here makes the click do nothing. The AppStart and Install
            // objects do their work when constructed and are not kept.
            switch (ButtonX.Action)
            {
                case "AppStart":
                    new AppStart(BaseControl, ButtonX);
                    break;
                case "Install":
                case "InstallComponents":
                    new Install(BaseControl, ButtonX);
                    break;
                case "OptionalMods":
                    ShowOptionalMods();
                    break;
                case "LoadOrder":
                    GamesData gameData = BaseControl.GameData;
                    // Installs the game's current load order using its app-data and data folders
                    // and its load-order file setting; msg carries the text that Result reports.
                    bool result = LoadOrder.InstallAll(gameData.CurrentLoadOrder(), gameData.GameAppDataPath, out string msg, gameData.GameDataPath, BaseControl.GameX.LoadOrderTxt);
                    LoadOrder.Result(result, msg);
                    break;
            }
        }

        /// <summary>
        /// Puts the optional-mods screen in the games panel in place of the page; its Back button
        /// brings the page back.
        /// </summary>
        private void ShowOptionalMods()
        {
            Panel panelGames = GUI.Common.Controls.mainWindow.panelGames;
            // Only one screen is held in the field, so the previous one is disposed before another
            // is made.
            OptionalModsControl?.Dispose();
            OptionalModsControl = new OptionalMods.CoreControl(BaseControl);
            // ActivateControl waits for Load, which runs once the control is added to the panel
            // below.
            OptionalModsControl.Load += (_sender, _e) => OptionalModsControl.ActivateControl();
            // The page is removed but not disposed, so it can be added back with its state intact.
            panelGames.Controls.Remove(BaseControl);
            OptionalModsControl.Location = new Point(5, 5);
            // Leaves a 5 px margin on each side; the anchors keep that margin when the panel
            // resizes.
            OptionalModsControl.Size = new Size(panelGames.Width - 10, panelGames.Height - 10);
            OptionalModsControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Bottom | AnchorStyles.Right;
            panelGames.Controls.Add(OptionalModsControl);
            // Disabling the tree blocks choosing another entry while the screen is up; the global
            // flag records that it is active.
            GUI.Common.Controls.mainWindow.treeGamesList.Enabled = false;
            GUI.Common.Controls.OptionalModsControlActive = true;
        }
    }
}
