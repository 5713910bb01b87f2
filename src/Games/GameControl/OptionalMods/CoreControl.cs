/*
 * Shows a game's optional mods (a checked list, a description box, two install buttons, a back
 * button and an optional extra-action button) and keeps them laid out as the control resizes. The
 * constructor wires up the owning BaseControl and the localized texts. The Load handler shows the
 * extra button only when the game defines one, then creates the Modlist and MaleFemale helpers,
 * which receive this control and work on its public widgets. ActivateControl refreshes both
 * helpers, so it depends on Load having run. FitControls does all positioning and runs on load, on
 * size change and from a polling timer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using VALBERIO.GUI.Common;
using VALBERIO.GUI.Games.Common;
using VALBERIO.GUI.Games.GameControl.BaseControl;
using VALBERIO.GUI.Games.GameControl.OptionalMods.MaleFemale;
using VALBERIO.GUI.Games.GameControl.OptionalMods.Modlist;
using VALBERIO.GUI.Games.GameControl.OptionalMods.OtherOptions.OptionalButtons;

namespace VALBERIO.GUI.Games.GameControl.OptionalMods
{
    internal partial class CoreControl : UserControl
    {
        /// <summary>
        /// Owning game view; btnBack_Click puts it back into the main panel in place of this
        /// control.
        /// </summary>
        public BaseControl.BaseControl BaseControl;
        private Modlist.Modlist Modlist;
        private MaleFemale.MaleFemale MaleFemale;
        public GamesData GamesData;
        /// <summary>
        /// Scratch coordinate reused by FitControls. Point is a struct, so assigning it to a
        /// Location copies the value, and later edits to this field do not move controls already
        /// placed.
        /// </summary>
        private Point point = new Point();
        public CoreControl(BaseControl.BaseControl baseControl)
        {
            InitializeComponent();
            BaseControl = baseControl;
            GamesData = baseControl.GameData;
            // Registered after InitializeComponent so that size changes made during designer setup
            // do not run FitControls early.
            SizeChanged += CoreControl_SizeChanged;
            btnBack.Text = CommonApp.AppLang.Strings.TextString.Back;
            lbModDescriptionCaption.Text = CommonApp.AppLang.Strings.TextString.SelectedModDescription;
        }

        private void CoreControl_SizeChanged(object? sender, EventArgs e)
        {
            FitControls();
        }

        private void OptionalMods_Load(object sender, EventArgs e)
        {
            if (BaseControl.GameX.OptionalButton != null)
            {
                btnOtherOptions.Visible = true;
                btnOtherOptions.Text = BaseControl.GameX.OptionalButton.Text;
                btnOtherOptions.MouseHover += BtnOtherOptions_MouseHover;
                btnOtherOptions.MouseLeave += BtnOtherOptions_MouseLeave;
            }
            FitControls();
            // The helpers are created after FitControls so they work on controls that are already
            // positioned. Until Load runs, both helper fields are null and ActivateControl would
            // throw.
            Modlist = new Modlist.Modlist(BaseControl, this);
            MaleFemale = new MaleFemale.MaleFemale(BaseControl, this);
        }

        private void BtnOtherOptions_MouseLeave(object? sender, EventArgs e)
        {
            toolTip.Hide(sender as Button);
        }

        private void BtnOtherOptions_MouseHover(object? sender, EventArgs e)
        {
            var button = sender as Button;
            // The tooltip appears beside the button's right edge (x offset equals the button
            // width) and stays for up to 30 seconds unless MouseLeave hides it first.
            toolTip.Show(BaseControl.GameX.OptionalButton.ToolTipText, button, button.Width, 0, 30000);
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            // FitControls sets each install button to (Width - 11) / 2, so after a layout the two
            // widths plus 11 equal Width, or Width - 1 when the division drops a remainder. For
            // example, Width 574 gives 281 + 281 + 11 = 573, a difference of 1. Any other
            // difference means the layout is stale, and this check makes the timer call
            // FitControls again.
            var widthRqiredForButtons = btnInstallFemale.Width + btnInstallMale.Width + 11;
            if (Width - widthRqiredForButtons != 1 && Width - widthRqiredForButtons != 0)
            {
                FitControls();
            }
        }
        public void FitControls()
        {
            // The left column is stacked downward from the back button with 3 px gaps. The install
            // row and its caption are stacked upward from the bottom edge, so the list fills the
            // space between them.
            point.X = 3;
            point.Y = btnBack.Location.Y + btnBack.Height + 3;
            lbModListCaption.Location = point;

            point.Y = lbModListCaption.Location.Y + lbModListCaption.Height + 3;
            chModList.Location = point;

            point.Y = Height - btnInstallFemale.Height - 3;
            btnInstallFemale.Location = point;

            point.Y = btnInstallFemale.Location.Y - lbFMButtonsCaption.Height - 3;
            lbFMButtonsCaption.Location = point;


            // btnOtherOptions is not moved here; its bottom-left anchor keeps it in place. When it
            // is visible, the list stops 3 px above it instead of above the button caption.
            chModList.Height = btnOtherOptions.Visible ?
                btnOtherOptions.Location.Y - 3 - chModList.Location.Y
                : lbFMButtonsCaption.Location.Y - 3 - chModList.Location.Y;

            // The description column keeps its designer X position and copies the list's top and
            // height, so the two panes stay level. It stretches to 3 px from the right edge.
            point.X = lbModDescriptionCaption.Location.X;
            point.Y = lbModListCaption.Location.Y;
            lbModDescriptionCaption.Location = point;
            point.Y = chModList.Location.Y;
            txtModDescription.Location = point;
            txtModDescription.Height = chModList.Height;
            txtModDescription.Width = Width - 3 - txtModDescription.Location.X;
            btnInstallFemale.Width = (Width - 11) / 2;
            point.Y = btnInstallFemale.Location.Y;
            point.X = btnInstallFemale.Location.X + btnInstallFemale.Width + 5;
            btnInstallMale.Location = point;
            btnInstallMale.Width = btnInstallFemale.Width;
        }

        private void btnBack_Click(object sender, EventArgs e)
        {
            // Swaps this view for the game view inside the main panel. BaseControl fills the panel
            // with a 5 px margin and is anchored on all sides so it follows later resizes.
            GUI.Common.Controls.mainWindow?.panelGames.Controls.Remove(this);
            GUI.Common.Controls.mainWindow?.panelGames.Controls.Add(BaseControl);
            BaseControl.Location = new Point(5, 5);
            BaseControl.Size = new Size(GUI.Common.Controls.mainWindow.panelGames.Width - 10, GUI.Common.Controls.mainWindow.panelGames.Height - 10);
            BaseControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Bottom | AnchorStyles.Right;
            GUI.Common.Controls.mainWindow.AppCaption(BaseControl.GameData.GameName ?? "VALBERIO");
            GUI.Common.Controls.ActiveGameControl = BaseControl;
            GUI.Common.Controls.ActiveGameControl.FitControls(true);
            GUI.Common.Controls.mainWindow.treeGamesList.Enabled = true;
            GUI.Common.Controls.OptionalModsControlActive = false;
            // Clears the list selection so the description does not show a stale choice when the
            // view is reopened.
            chModList.ClearSelected();
        }

        public void ActivateControl()
        {
            Modlist.UpdateModList();
            MaleFemale.UpdateStatus();
        }

        private void btnOtherOptions_Click(object sender, EventArgs e)
        {
            if (BaseControl.GameX.OptionalButton != null)
            {
                // A new OptionalButtons instance is made on each click and runs the action
                // configured on the game's optional button.
                OptionalButtons otherOptions = new OptionalButtons(BaseControl, this);
                otherOptions.ButtonActions(BaseControl.GameX.OptionalButton.Action);
                 
            }
        }
    }
}
