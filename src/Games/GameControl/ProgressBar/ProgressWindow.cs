/*
 * A small dialog that shows an archiver's progress by polling its public fields on a timer.
 * progressTimer is public and is not enabled here, so whoever shows the window must start it. When
 * the archiver reports that progress has ended, the tick handler closes the window and sets
 * ClosingOnFinish first. Any other close, such as the user pressing the close button, signals the
 * archiver to stop.
 */
using System;
using System.Windows.Forms;

namespace VALBERIO.GUI.Games.GameControl.ProgressBar
{
    public partial class ProgressWindow : Form
    {
        private CommonApp.Archiver.Archiver Archiver;

        #region Constructor

        public ProgressWindow(CommonApp.Archiver.Archiver archiver)
        {
            InitializeComponent();
            Width = GUI.Common.Controls.mainWindow.Width - 350;
            Archiver = archiver;
            Text = CommonApp.AppLang.Strings.TextString.ModPackInstall;
            // Event handling
            FormClosing += (_sender, _e) => ThisClosing(_e);
        }
        #endregion
        #region Main logic

        public bool ClosingOnFinish = false;
        /// <summary>
        /// A close while ClosingOnFinish is still false counts as a cancel. It sets EventBreak and
        /// an exit code of -1 on the archiver.
        /// </summary>
        void ThisClosing(FormClosingEventArgs e)
        {
            if(!ClosingOnFinish)             
            {
                Archiver.EventBreak = true;
                Archiver.EventExitCode = -1;
            }
        }
        private void progressTimer_Tick(object sender, EventArgs e)
        {
            // EventprogressEnabled going false is taken as the end of the work. The window then
            // resets its display, stops polling and closes without triggering the cancel path.
            if (Archiver.EventprogressEnabled)
            {
                progressBar.Value = Archiver.EventprogressValue;
                label.Text = Archiver.EventprogressLabelText;
            }
            else 
            {
                progressBar.Value = 0;
                label.Text = "";
                progressTimer.Enabled = false;
                ClosingOnFinish = true;
                Close();
                Dispose(true);
            }
        }

        private void ProgressWindow_Load(object sender, EventArgs e)
        {

        }
        #endregion
    }
}
