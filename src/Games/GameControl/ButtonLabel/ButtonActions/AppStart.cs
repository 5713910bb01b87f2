/*
 * Launches an external application for a game button after preparing its environment. The
 * constructor does all the work in order. Before checks the documents path and may ask the user
 * whether to continue. Setting lines are then rewritten in the configured files, screen settings
 * are applied, read-only attributes are set, the main window is optionally minimized and the
 * process is started. An exception from any of these steps shows an error dialog rather than
 * propagating.
 */
using VALBERIO.CommonApp.AppLang;
using VALBERIO.CommonApp.Misc.Functional;
using VALBERIO.GUI.Common;
using VALBERIO.GUI.Games.Common;
using VALBERIO.GUI.Games.Common.GameConfigs;
using VALBERIO.GUI.Games.GameControl.BaseControl;
using VALBERIO.GUI.Games.GamesXMLData;
using static VALBERIO.CommonApp.AppLang.Strings;

namespace VALBERIO.GUI.Games.GameControl.ButtonLabel.ButtonActions
{
    internal class AppStart : BaseAll
    {
        public AppStart(BaseControl.BaseControl baseControl, ButtonX buttonX) : base(baseControl)
        {
            try
            {
                ButtonX = buttonX;

                // If Before returns false, no file is changed and no process starts.
                if (!Before())
                    return;

                // The path is expanded with GameData before any file is touched.
                string appPath = StringActions.ReplacerString(ButtonX.AppPath, this.GameData);

                if (ButtonX.GameSettingsExists)
                    GameSettingsReplace();

                if (ButtonX.ScreenSettings)
                {
                    ScreenSettings screenSettings = new(this.BaseControl, ButtonX);
                    screenSettings.SetSettings();
                }

                FilesRW();

                if (ButtonX.WindowMinimized)
                    Controls.mainWindow.WindowState = FormWindowState.Minimized;

                Processes.StartProcess(appPath, ButtonX.Runas);
            }
            catch (Exception ex)
            {
                // A null or empty message becomes "Unknown", so the dialog never shows a blank
                // reason.
                string exMessage = ex.Message == null || ex.Message == "" ? "Unknown" : ex.Message;
                MessageBox.Show("Error when launching the application.\r\n" + "Error: " + exMessage, TextString.Error, MessageBoxButtons.OK,
                    MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns true when validation is off, when the path passes the character check, or when
        /// the user answers Yes to the warning. The dialog's default button is No, so pressing
        /// Enter cancels the launch.
        /// </summary>
        private bool Before()
        {
            bool hasOnlyValidChars;

            if (ButtonX.ValidateDocumentsPath)
                hasOnlyValidChars = StringActions.HasOnlyValidChars(this.GameData.MyGamesPath, TextString.AllowedCharsInFilesPath);
            else
                hasOnlyValidChars = true;

            if (!hasOnlyValidChars)
            {
                string message = Strings.StringReplace(TextString.InvalidDocumentsDir, this.GameData.MyGamesPath);

                if (MessageBox.Show(Controls.mainWindow, message, TextString.Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button2) == DialogResult.Yes)
                    return true;
            }

            return hasOnlyValidChars;
        }

        /// <summary>
        /// Null lists are skipped. Read-only files are handled before writable ones, so a file in
        /// both lists ends up writable.
        /// </summary>
        private void FilesRW()
        {
            if (ButtonX.FilesReadOnly != null)
                foreach (string file in ButtonX.FilesReadOnly)
                {
                    string filePath = StringActions.ReplacerString(file, this.GameData);
                    FilesRW(filePath, FileMode.r);
                }

            if (ButtonX.FilesWritable != null)
                foreach (string file in ButtonX.FilesWritable)
                {
                    string filePath = StringActions.ReplacerString(file, this.GameData);
                    FilesRW(filePath, FileMode.rw);
                }
        }

        private void FilesRW(string file, FileMode mode)
        {
            try
            {
                if (File.Exists(file))
                {
                    FileInfo fileInfo = new(file);
                    // Convert.ToBoolean uses the enum's numeric value: rw is 0, which gives false
                    // (writable), and r is 1, which gives true (read-only). A file that does not
                    // exist is skipped silently.
                    fileInfo.IsReadOnly = Convert.ToBoolean(mode);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed to assign the read-only attribute to the file: " + file + "\r\n" +
                    ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        private void GameSettingsReplace()
        {
            foreach (var file in ButtonX.GameSettingsFiles)
            {
                string filePath = StringActions.ReplacerString(file, this.GameData);
                GameSettingsReplace(filePath);
            }
        }

        /// <summary>
        /// Each setting replaces the first line that begins with its trimmed name. For example,
        /// "Width = 800" gives the name "Width" and replaces "Width=640" with "Width = 800". A
        /// setting with no matching line is not added.
        /// </summary>
        private void GameSettingsReplace(string file)
        {
            List<string> fileLines = File.ReadAllLines(file, App.Encoding).ToList();

            foreach (var setting in ButtonX.GameSettingsList)
            {
                string settingName = setting.Split("=")[0].Trim();
                int settingIndex = fileLines.FindIndex(x => x.IndexOf(settingName) == 0);

                if (settingIndex != -1)
                    fileLines[settingIndex] = setting;
            }

            FilesActions.FileWriteAllLines(file, fileLines.ToArray());
        }

        /// <summary>
        /// The member order fixes the numeric values, which FilesRW turns into the read-only flag.
        /// </summary>
        private enum FileMode
        {
            rw,
            r
        }

        private ButtonX ButtonX;
    }
}
