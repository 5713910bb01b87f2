/*
 * Switches the installed game between a female and a male player setup and keeps two buttons and a
 * caption in step with the result. A click is refused while Modlist.ModlistWait is set; otherwise
 * it locks the controls, starts a ProgressLabel on the caption and runs the install on a worker
 * thread. The install deletes the paths in the matching delete list, copies the gender's game
 * template and saves, writes the "gender" marker file and reinstalls the load order. Afterwards
 * UpdateStatus reads that marker back and enables only the button for the gender not installed.
 */
using static VALBERIO.CommonApp.AppLang.Strings;
using VALBERIO.CommonApp.Misc.Functional;
using VALBERIO.GUI.Games.Common;
using VALBERIO.GUI.Games.GameControl.BaseControl;
using VALBERIO.GUI.Games.GameControl.OptionalMods.Modlist;

using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace VALBERIO.GUI.Games.GameControl.OptionalMods.MaleFemale
{
    internal class MaleFemale : BaseAll
    {
        private delegate void InvokeDelegate();

        private CoreControl CoreControl;

        private bool StatusMale;
        private bool StatusFemale;

        private ProgressLabel ProgressLabel;
        public MaleFemale(BaseControl.BaseControl baseControl, CoreControl coreControl) : base(baseControl)
        {
            CoreControl = coreControl;
            CoreControl.btnInstallFemale.Text = TextString.InstallFemalePlayer;
            CoreControl.btnInstallMale.Text = TextString.InstallMalePlayer;
            // Runs before the click handlers are attached, so an install reads deletelistFtoM and
            // deletelistMtoF built from any older split lists.
            DeleteListNewFormat();
            CoreControl.btnInstallFemale.Click += BtnInstallFemale_Click;
            CoreControl.btnInstallMale.Click += BtnInstallMale_Click;
        }

        private void BtnInstallFemale_Click(object sender, System.EventArgs e)
        {
            // ModlistWait is set while the mod list is built or a mod is installed or removed, and
            // a gender switch is refused then.
            if (Modlist.Modlist.ModlistWait) { MessageBox.Show(TextString.ModlistWaitMsg, TextString.Message, MessageBoxButtons.OK, MessageBoxIcon.Information); return; }
            CoreControl.btnInstallFemale.Enabled = CoreControl.btnInstallMale.Enabled = false;
            ControlsSwitcher(false);
            // Stop shows the InstalledFemalePlayer text, which UpdateStatus then replaces with the
            // caption for what the marker file actually holds.
            ProgressLabel = new(CoreControl.lbFMButtonsCaption, TextString.PlayerOptionsBeingInstalled, TextString.InstalledFemalePlayer);
            ProgressLabel.Start();
            InstallFemaleAsync();
        }

        private void BtnInstallMale_Click(object sender, System.EventArgs e)
        {
            if (Modlist.Modlist.ModlistWait) { MessageBox.Show(TextString.ModlistWaitMsg, TextString.Message, MessageBoxButtons.OK, MessageBoxIcon.Information); return; }
            CoreControl.btnInstallMale.Enabled = CoreControl.btnInstallFemale.Enabled = false;
            ControlsSwitcher(false);
            ProgressLabel = new(CoreControl.lbFMButtonsCaption, TextString.PlayerOptionsBeingInstalled, TextString.InstalledMalePlayer);
            ProgressLabel.Start();
            InstallMaleAsync();
        }

        private async void InstallFemaleAsync()
        {
            // Task.Run keeps the file work off the UI thread; the await resumes on the UI thread,
            // so the code after it sets controls directly and any exception from InstallFemale
            // lands in the catch.
            try { await Task.Run(() => InstallFemale()); }
            catch (System.Exception ex)
            {
                // As at the end of the install, the label is given the time to stop before the
                // status is shown.
                ProgressLabel.Stop();
                await Task.Delay(500);
                MessageBox.Show(ex.Message, TextString.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            ControlsSwitcher(true);
            UpdateStatus();
        }
        private void InstallFemale()
        {
            DeleteFiles("deletelistMtoF");
            FilesActions.DirectoryCopy(GameData.GenderGameFemalePath, GameData.GamePath, true);
            // UpdateStatus compares this file's whole text with "female" and "male", so it is
            // written without a line break.
            File.WriteAllText(GameData.GenderGamePath.TrimEnd('\\') + "\\gender", "female", App.Encoding);
            FilesActions.DeleteSameFiles(GameData.MaleSaves, GameData.GameSavesPath);
            FilesActions.DirectoryCopy(GameData.FemaleSaves, GameData.GameSavesPath, true);
            // A false result is passed with its status text to LoadOrder.Result; a true result is
            // not reported.
            bool LoadOrderResult = LoadOrder.InstallAll(GameData.FemaleLoadOrderDir, GameData.GameAppDataPath, out string LoadOrderStatus, GameData.GameDataPath, GameX.LoadOrderTxt);
            if (!LoadOrderResult) { LoadOrder.Result(LoadOrderResult, LoadOrderStatus); }
            // The first pause keeps the progress text on screen; the second is longer than the
            // label's 400 ms tick, so its loop has ended and written its final text before
            // UpdateStatus sets the caption.
            Thread.Sleep(500);
            ProgressLabel.Stop();
            Thread.Sleep(500);
        }

        private async void InstallMaleAsync()
        {
            try { await Task.Run(() => InstallMale()); }
            catch (System.Exception ex)
            {
                // As at the end of the install, the label is given the time to stop before the
                // status is shown.
                ProgressLabel.Stop();
                await Task.Delay(500);
                MessageBox.Show(ex.Message, TextString.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            ControlsSwitcher(true);
            UpdateStatus();
        }
        /// <summary>
        /// Mirrors InstallFemale with the FtoM list, the male template and the male saves; here the
        /// marker is written after the saves are copied.
        /// </summary>
        private void InstallMale()
        {
            DeleteFiles("deletelistFtoM");
            FilesActions.DirectoryCopy(GameData.GenderGameMalePath, GameData.GamePath, true);
            FilesActions.DeleteSameFiles(GameData.FemaleSaves, GameData.GameSavesPath);
            FilesActions.DirectoryCopy(GameData.MaleSaves, GameData.GameSavesPath, true);
            File.WriteAllText(GameData.GenderGamePath.TrimEnd('\\') + "\\gender", "male", App.Encoding);
            bool LoadOrderResult = LoadOrder.InstallAll(GameData.MaleLoadOrderDir, GameData.GameAppDataPath, out string LoadOrderStatus, GameData.GameDataPath, GameX.LoadOrderTxt);
            if (!LoadOrderResult) { LoadOrder.Result(LoadOrderResult, LoadOrderStatus); }
            Thread.Sleep(500);
            ProgressLabel.Stop();
            Thread.Sleep(500);
        }

        /// <summary>
        /// Each line of the list is a path relative to the game data folder; leading backslashes
        /// and surrounding blanks are stripped, and both files and whole folders are deleted. A
        /// line left empty names no path, not the data folder itself, and is skipped.
        /// </summary>
        private void DeleteFiles(string deletelistName)
        {
            string DeleteList = GameData.GenderGamePath.TrimEnd('\\') + "\\" + deletelistName;
            if (!File.Exists(DeleteList)) { return; }
            string[] TempDeleteList = File.ReadAllLines(DeleteList);
            foreach (string item in TempDeleteList)
            {
                if (item.Trim().TrimStart('\\').Length == 0) { continue; }
                // Example: data path "C:\Game\Data\" and the line "  \Textures\a.dds " give
                // "C:\Game\Data\Textures\a.dds".
                string DeleteItemPath = GameData.GameDataPath.TrimEnd('\\') + "\\" + item.Trim().TrimStart('\\');
                if (File.Exists(DeleteItemPath)) { File.Delete(DeleteItemPath); }
                if (Directory.Exists(DeleteItemPath)) { Directory.Delete(DeleteItemPath, true); }
            }
        }

        public void UpdateStatus()
        {
            if (BaseControl.GameX.Gender)
            {
                // The gender file must exist whenever GameX.Gender is set, as ReadAllText throws
                // for a missing file.
                string status = File.ReadAllText(GameData.GenderGamePath + "\\gender");
                StatusFemale = status == "female";
                StatusMale = status == "male";
                CoreControl.btnInstallFemale.Enabled = !StatusFemale;
                CoreControl.btnInstallMale.Enabled = !StatusMale;
                // Any other content, such as an empty file or "female" followed by a newline,
                // leaves both flags false, enables both buttons and shows ErrorFMStatusL.
                CoreControl.lbFMButtonsCaption.Text = StatusFemale ? TextString.InstalledFemalePlayer : StatusMale ? TextString.InstalledMalePlayer : StatusFemale == StatusMale ? TextString.ErrorFMStatusL: "Error";

            }
            else 
            { 
                CoreControl.btnInstallFemale.Enabled = false;
                CoreControl.btnInstallMale.Enabled = false;
                CoreControl.lbFMButtonsCaption.Text = TextString.GenderNotUsed;
            }
        }

        /// <summary>
        /// Each new list is that direction's files list followed by its folders list. A new list is
        /// written only when none exists, so an existing one is never overwritten, and with no
        /// older lists an empty one is created.
        /// </summary>
        private void DeleteListNewFormat()
        {
            string deletefilesFtoM = GameData.GenderGamePath.TrimEnd('\\') + "\\deletefilesFtoM";
            string deletefoldersFtoM = GameData.GenderGamePath.TrimEnd('\\') + "\\deletefoldersFtoM";
            string deletefilesMtoF = GameData.GenderGamePath.TrimEnd('\\') + "\\deletefilesMtoF";
            string deletefoldersMtoF = GameData.GenderGamePath.TrimEnd('\\') + "\\deletefoldersMtoF";
            string deletelistFtoM = GameData.GenderGamePath.TrimEnd('\\') + "\\deletelistFtoM";
            string deletelistMtoF = GameData.GenderGamePath.TrimEnd('\\') + "\\deletelistMtoF";
            List<string> create1 = new();
            List<string> create2 = new();
            if (File.Exists(deletefilesFtoM)) { create1.AddRange(File.ReadAllLines(deletefilesFtoM, App.Encoding)); }
            if (File.Exists(deletefoldersFtoM)) { create1.AddRange(File.ReadAllLines(deletefoldersFtoM, App.Encoding)); }
            if (File.Exists(deletefilesMtoF)) { create2.AddRange(File.ReadAllLines(deletefilesMtoF, App.Encoding)); }
            if (File.Exists(deletefoldersMtoF)) { create2.AddRange(File.ReadAllLines(deletefoldersMtoF, App.Encoding)); }
            if (!File.Exists(deletelistFtoM)) { File.WriteAllLines(deletelistFtoM, create1.ToArray(), App.Encoding); }
            if (!File.Exists(deletelistMtoF)) { File.WriteAllLines(deletelistMtoF, create2.ToArray(), App.Encoding); }
        }
        /// <summary>
        /// Called only on the UI thread, from the click handlers and after the awaits, so the
        /// controls are set directly.
        /// </summary>
        private void ControlsSwitcher(bool condition)
        {
            CoreControl.chModList.Enabled = condition;
            CoreControl.btnBack.Enabled = condition;
        }
    }
}
