/*
 * Fills the optional-mod list from the subfolders of OptionalPath and ticks those whose
 * Selected\GameFolder files are found in the game folder. While the list is built ModlistWait is
 * set and CheckedMod.CheckedEnabled cleared, so these ticks install nothing and gender switches
 * are refused; both are restored after the background check. The constructor also moves mod
 * folders from the older GameFolder/Backup layout to Selected/UnSelected, and selecting an item
 * shows its description.txt.
 */
using static VALBERIO.CommonApp.AppLang.Strings;
using VALBERIO.CommonApp.Misc.Functional;
using VALBERIO.GUI.Games.GameControl.BaseControl;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace VALBERIO.GUI.Games.GameControl.OptionalMods.Modlist
{
    internal class Modlist : BaseAll
    {
        private delegate void InvokeDelegate();

        private CoreControl OptionalModsControl;
        private CheckedListBox chModList;
        private CheckedMod CheckedMod;
        private ProgressLabel ProgressLabel;
        /// <summary>
        /// Static flag set by this class and CheckedMod while they work; MaleFemale reads it to
        /// refuse a gender switch.
        /// </summary>
        public static bool ModlistWait;
        public Modlist(BaseControl.BaseControl baseControl, CoreControl coreControl) : base(baseControl)
        {
            OptionalModsControl = coreControl;
            chModList = OptionalModsControl.chModList;
            // Created here so its ItemCheck handler is attached once, before the list is first
            // filled.
            CheckedMod = new CheckedMod(baseControl, coreControl);
            OldFormatRestruct();
            OptionalModsControl.chModList.SelectedIndexChanged += ChModList_SelectedIndexChanged;
        }
        public void UpdateModList()
        {
            ModlistWait = true;
            CheckedMod.CheckedEnabled = false;
            chModList.ClearSelected();
            chModList.Items.Clear();
            chModList.Enabled = false;
            OptionalModsControl.txtModDescription.Text = TextString.SelectGetDescription;
            // Item texts are bare folder names, which the later lookups and paths rely on.
            chModList.Items.AddRange(Directory.GetDirectories(GameData.OptionalPath).Select(d => Path.GetFileName(d)).ToArray());
            ProgressLabel = new(OptionalModsControl.lbModListCaption, TextString.OptionalModsBuild, TextString.OptionalMods);
            ProgressLabel.Start();
            OptionalModsControl.btnBack.Enabled = false;
            StatusModsAsync();
        }
        private async void StatusModsAsync()
        {
            await Task.Run(() => StatusMods());
            ProgressLabel.Stop();
            chModList.Enabled = true;
            CheckedMod.CheckedEnabled = true;
            OptionalModsControl.btnBack.Enabled = true;
            ModlistWait = false;
        }
        private void StatusMods()
        {
            string[] directories = Directory.GetDirectories(GameData.OptionalPath);
            bool FilesTableMatch = false;
            foreach (string directory in directories)
            {
                string OptionalFolder = directory.TrimEnd('\\') + "\\Selected\\GameFolder";

                // A "checkcontent" file in the mod folder asks for a SHA1 comparison of contents;
                // otherwise names and sizes are compared.
                if (File.Exists(directory.TrimEnd('\\') + "\\checkcontent")) { FilesTableMatch = FilesComparer.CompareFilesSHA1(OptionalFolder, GameData.GamePath); }
                else { FilesTableMatch = FilesComparer.CompareFilesNameSize(OptionalFolder, GameData.GamePath); }

                if (FilesTableMatch)
                {
                    string OptionalModName = Path.GetFileName(directory.TrimEnd('\\'));
                    // FindString returns the first item beginning with the name, ignoring case,
                    // unlike the exact lookup in CheckedMod.
                    int optionIndex = chModList.FindString(OptionalModName);
                    chModList.BeginInvoke(new InvokeDelegate(() => { chModList.SetItemChecked(optionIndex, true); }));
                }
            }
            // Keeps the progress text up at least a second and leaves time for the queued
            // SetItemChecked calls to run before CheckedEnabled is set again.
            Thread.Sleep(1000);
        }
        private void ChModList_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            string ModDescriptionFile = GameData.OptionalPath + "\\" + (chModList.SelectedItem as string) + "\\description.txt";
            if (File.Exists(ModDescriptionFile))
            {
                string ModDescription = File.ReadAllText(ModDescriptionFile);
                OptionalModsControl.txtModDescription.Text = ModDescription;
            }
        }
        private void OldFormatRestruct()
        {
            string status = "";
            string[] optionaldirs = Directory.GetDirectories(GameData.OptionalPath);
            foreach (string optpath in optionaldirs)
            {
                string oldselected = optpath.TrimEnd('\\') + "\\GameFolder";
                string oldunselected = optpath.TrimEnd('\\') + "\\Backup";

                if (Directory.Exists(oldselected))
                {
                    string newselected = optpath.TrimEnd('\\') + "\\Selected";
                    // The move is tried only if the folder was created, so status holds the
                    // message of whichever step failed; the error is shown and the loop goes on
                    // with the next mod.
                    if (!(FilesActions.CreateDirectory(newselected, out status) && FilesActions.MoveDirectory(oldselected, newselected + "\\GameFolder", out status))) { MessageBox.Show("OldFormatRestruct() error:\r\n" + status, TextString.Error, MessageBoxButtons.OK, MessageBoxIcon.Error); }
                }
                
                if (Directory.Exists(oldunselected))
                {
                    string newunselected = optpath.TrimEnd('\\') + "\\UnSelected";
                    if (!(FilesActions.CreateDirectory(newunselected, out status) && FilesActions.MoveDirectory(oldunselected, newunselected + "\\GameFolder", out status))) { MessageBox.Show("OldFormatRestruct() error:\r\n" + status, TextString.Error, MessageBoxButtons.OK, MessageBoxIcon.Error); }
                }

            }
        }
    }
}
