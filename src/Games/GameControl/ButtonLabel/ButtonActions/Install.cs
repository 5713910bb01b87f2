using VALBERIO.CommonApp.AppLang;
using VALBERIO.CommonApp.Misc.Functional;
using VALBERIO.CommonApp.Misc.Functional.INI;
using VALBERIO.GUI.Common;
using VALBERIO.GUI.Games.Common;
using VALBERIO.GUI.Games.GameControl.OptionalMods.OtherOptions.Enboost;
using VALBERIO.GUI.Games.GameControl.ProgressBar;
using VALBERIO.GUI.Games.GamesXMLData;
using static VALBERIO.CommonApp.AppLang.Strings;

namespace VALBERIO.GUI.Games.GameControl.ButtonLabel.ButtonActions
{
    /// <summary>
    /// Runs the whole modpack install from the constructor: the archives of the button's
    /// Installation are extracted into the game folder, then its After steps run.
    /// </summary>
    internal class Install : BaseAll
    {
        public Install(BaseControl.BaseControl baseControl, ButtonX buttonX) : base(baseControl)
        {
            try
            {
                InstallationX = buttonX.InstallationX;

                // Nothing is installed when an archive is missing or the game's drive is too full.
                if (!Before(out string[] archives))
                    return;

                foreach (string archive in archives)
                {
                    if (!Extract(archive))
                        return;
                }

                if (InstallationX.AfterInstallation)
                    After();

                MessageBox.Show(Controls.mainWindow, TextString.ModPackInstalled, TextString.Message, MessageBoxButtons.OK, MessageBoxIcon.Information);
                this.BaseControl.Activate();

                // Started once the message is closed: under Mono a message box that the ENBoost
                // dialog opened over stays disabled.
                if (GameX.Enboost)
                    new Enboost(this.BaseControl) { CallingForm = this.BaseControl }.UpdateDxdiagDataAsync();
            }
            catch (Exception ex)
            {
                string exMessage = ex.Message == null || ex.Message == "" ? "Unknown" : ex.Message;
                MessageBox.Show(Controls.mainWindow, TextString.ModPackInstallFailed.StringReplace(exMessage), TextString.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// The archives are looked up in the working folder; their total size must fit in the free
        /// space of the game folder's drive.
        /// </summary>
        private bool Before(out string[] archives)
        {
            archives = (InstallationX.ModPackFilesNames ?? new string[0]).Select(Path.GetFullPath).ToArray();
            string missing = archives.FirstOrDefault(archive => !File.Exists(archive));
            if (missing != null)
            {
                MessageBox.Show(Controls.mainWindow, TextString.ModPackFileNotFound.StringReplace(missing), TextString.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            this.GameData.ModpackFilesSize = archives.Sum(archive => new FileInfo(archive).Length);
            this.GameData.GameDiskFreeSize = new DriveInfo(Path.GetPathRoot(Path.GetFullPath(this.GameData.GamePath))).AvailableFreeSpace;
            if (this.GameData.ModpackFilesSize > this.GameData.GameDiskFreeSize)
            {
                string message = TextString.NotEnoughSpace.StringReplace(this.GameData.GamePath, (this.GameData.ModpackFilesSize / 1048576).ToString(), (this.GameData.GameDiskFreeSize / 1048576).ToString());
                MessageBox.Show(Controls.mainWindow, message, TextString.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Extracts on a worker thread while the progress window shows modally; closing that window
        /// cancels the install.
        /// </summary>
        private bool Extract(string archive)
        {
            CommonApp.Archiver.Archiver archiver = new() { EventprogressEnabled = true };
            ProgressWindow progressWindow = new(archiver);
            progressWindow.progressTimer.Enabled = true;
            Task extraction = Task.Run(() => archiver.Extract(archive, this.GameData.GamePath));
            progressWindow.ShowDialog(Controls.mainWindow);
            extraction.Wait();

            if (archiver.EventExitCode == -1)
            {
                MessageBox.Show(Controls.mainWindow, TextString.ModPackInstallCancelled, TextString.Message, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return false;
            }
            if (archiver.EventExitCode != 0)
                throw new Exception(archiver.EventErrorMessage);
            return true;
        }

        private void After()
        {
            if (InstallationX.Copy)
                InstallationX.AfterCopy.ForEach(Copy);

            if (InstallationX.Exists && InstallationX.ExistsList.ToArray().ReplacerArray(this.GameData).All(path => File.Exists(path) || Directory.Exists(path)))
                InstallationX.ExistsCopyList.ForEach(Copy);

            if (InstallationX.IniMerge)
                InstallationX.AfterIniMerge.ForEach(IniMerge);

            if (InstallationX.Standard)
            {
                bool result = LoadOrder.InstallAll(this.GameData.CurrentLoadOrder(), this.GameData.GameAppDataPath, out string errorMsg, this.GameData.GameDataPath, GameX.LoadOrderTxt);
                if (!result)
                    LoadOrder.Result(result, errorMsg);
            }
        }

        /// <summary>
        /// Copies the first line's file or folder to the second line's path.
        /// </summary>
        private void Copy(string[] entry)
        {
            string source = entry[0].ReplacerString(this.GameData);
            string destination = entry[1].ReplacerString(this.GameData);
            if (Directory.Exists(source))
            {
                FilesActions.DirectoryCopy(source, destination, true);
                return;
            }
            Directory.CreateDirectory(Path.GetDirectoryName(destination));
            FilesActions.FilesDelete(destination);
            File.Copy(source, destination);
        }

        /// <summary>
        /// Writes every key of the first line's ini into the second line's ini.
        /// </summary>
        private void IniMerge(string[] entry)
        {
            IniFileWinApi destination = new(entry[1].ReplacerString(this.GameData));
            string section = "";
            foreach (string line in File.ReadAllLines(entry[0].ReplacerString(this.GameData), App.Encoding).Select(line => line.Trim()))
            {
                if (line.StartsWith("[") && line.EndsWith("]"))
                    section = line.Substring(1, line.Length - 2);
                else if (line.IndexOf('=') > 0 && !line.StartsWith(";"))
                    destination.Write(section, line.Substring(0, line.IndexOf('=')).Trim(), line.Substring(line.IndexOf('=') + 1).Trim());
            }
        }

        private InstallationX InstallationX;
    }
}
