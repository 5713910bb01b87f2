/*
 * Installs or removes one optional mod when the user ticks or clears its box in the mod list.
 * ItemCheck acts only while CheckedEnabled is set; it clears that flag, sets Modlist.ModlistWait,
 * locks the controls and runs the work on a worker thread, and the async wrapper restores all
 * three afterwards. A mod folder under OptionalPath may hold Selected\GameFolder and
 * UnSelected\GameFolder templates and an UnSelectOptions list. Installing deletes the UnSelected
 * files from the game and copies in Selected, removing does the reverse, and both reinstall the
 * load order.
 */
using static VALBERIO.CommonApp.AppLang.Strings;
using VALBERIO.CommonApp.Misc.Functional;
using VALBERIO.GUI.Games.Common;
using VALBERIO.GUI.Games.GameControl.BaseControl;

using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace VALBERIO.GUI.Games.GameControl.OptionalMods.Modlist
{
    internal class CheckedMod : BaseAll
    {
        private delegate void InvokeDelegate();

        private CoreControl CoreControl;
        private CheckedListBox chModList;
        /// <summary>
        /// Cleared while the list is built and during an install or removal, so check states set by
        /// code in those spans start nothing.
        /// </summary>
        public bool CheckedEnabled;

        private string OptionalModName;
        private string LoadOrderPath;
        // The label of the latest install or removal, stopped when it fails.
        private ProgressLabel checkedProgress;
        public CheckedMod(BaseControl.BaseControl baseControl, CoreControl coreControl) : base(baseControl)
        {
            CoreControl = coreControl;
            chModList = CoreControl.chModList;
            chModList.ItemCheck += ChModList_ItemCheck;
        }
        private void ChModList_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (CheckedEnabled) 
            { 
                CheckedEnabled = false;
                Modlist.ModlistWait = true;
                // Read once on the UI thread and used by every ItemChecked and ItemUnChecked of
                // this operation, including conflicting mods removed along the way.
                LoadOrderPath = GameData.CurrentLoadOrder();
                ControlsSwitcher(false);
                OptionalModName = chModList.Items[e.Index] as string;
                // ItemCheck fires before the new state is applied, so CurrentValue and NewValue
                // give the direction of the change.
                if (e.CurrentValue == CheckState.Unchecked && e.NewValue == CheckState.Checked) { ItemCheckedAsync(OptionalModName); }
                if (e.CurrentValue == CheckState.Checked && e.NewValue == CheckState.Unchecked) { ItemUnCheckedAsync(OptionalModName); }
            }
        }
        /// <summary>
        /// async void: the caller does not wait, so an exception thrown by ItemChecked is shown
        /// here and the flags below are restored all the same.
        /// </summary>
        private async void ItemCheckedAsync(string OptionalModName)
        {
            try { await Task.Run(() => ItemChecked(OptionalModName)); }
            catch (System.Exception ex) { checkedProgress?.Stop(); MessageBox.Show(ex.Message, TextString.Error, MessageBoxButtons.OK, MessageBoxIcon.Error); }
            CheckedEnabled = true;
            ControlsSwitcher(true);
            Modlist.ModlistWait = false;
        }
        private async void ItemUnCheckedAsync(string OptionalModName)
        {
            try { await Task.Run(() => ItemUnChecked(OptionalModName)); }
            catch (System.Exception ex) { checkedProgress?.Stop(); MessageBox.Show(ex.Message, TextString.Error, MessageBoxButtons.OK, MessageBoxIcon.Error); }
            CheckedEnabled = true;
            ControlsSwitcher(true);
            Modlist.ModlistWait = false;
        }
        private void ItemChecked(string OptionalModName)
        {
            // Each line of UnSelectOptions names a mod that cannot stay installed with this one;
            // any that is checked is removed first on this worker thread, then its box is cleared
            // on the UI thread.
            string deselectModPath = GameData.OptionalPath.TrimEnd('\\') + "\\" + OptionalModName + "\\UnSelectOptions";
            if (File.Exists(deselectModPath))
            {
                string[] deselectMods = File.ReadAllLines(deselectModPath);
                foreach (string deselectMod in deselectMods)
                {
                    // The whole name must match, in any case; the item's own name is what is removed.
                    int optionIndex = chModList.FindStringExact(deselectMod);
                    if (optionIndex >= 0 && chModList.GetItemCheckState(optionIndex) == CheckState.Checked) 
                    {
                        ItemUnChecked(chModList.Items[optionIndex] as string);
                        // This raises ItemCheck again, but CheckedEnabled is still false then, so
                        // no second removal starts.
                        chModList.BeginInvoke(new InvokeDelegate(() => { chModList.SetItemCheckState(optionIndex, CheckState.Unchecked); })); 
                    }
                }
            }
            string SelectedTemplatePath = GameData.OptionalPath.TrimEnd('\\') + "\\" + OptionalModName + "\\Selected\\GameFolder";
            string UnSelectedTemplatePath = GameData.OptionalPath.TrimEnd('\\') + "\\" + OptionalModName + "\\UnSelected\\GameFolder";

            checkedProgress = new(CoreControl.lbModListCaption, TextString.ModBeingInstalled, TextString.OptionalMods);
            checkedProgress.Start();
            FilesDelete(UnSelectedTemplatePath);
            // The copy needs both an existing Selected template and GamePathEx; the deletion above
            // runs either way.
            if (Directory.Exists(SelectedTemplatePath) & GameData.GamePathEx) { FilesActions.DirectoryCopy(SelectedTemplatePath, GameData.GamePath, true); }
            bool LoadOrderResult = LoadOrder.InstallAll(LoadOrderPath, GameData.GameAppDataPath, out string LoadOrderStatus, GameData.GameDataPath, GameX.LoadOrderTxt);
            if(!LoadOrderResult) { LoadOrder.Result(LoadOrderResult, LoadOrderStatus); }
            Thread.Sleep(1000);
            checkedProgress.Stop();
        }
        private void ItemUnChecked(string OptionalModName)
        {
            string SelectedTemplatePath = GameData.OptionalPath.TrimEnd('\\') + "\\" + OptionalModName + "\\Selected\\GameFolder";
            string UnSelectedTemplatePath = GameData.OptionalPath.TrimEnd('\\') + "\\" + OptionalModName + "\\UnSelected\\GameFolder";

            checkedProgress = new(CoreControl.lbModListCaption, TextString.ModBeingInstalled, TextString.OptionalMods);
            checkedProgress.Start();

            FilesDelete(SelectedTemplatePath);
            if (Directory.Exists(UnSelectedTemplatePath) & GameData.GamePathEx) { FilesActions.DirectoryCopy(UnSelectedTemplatePath, GameData.GamePath, true); }
            bool LoadOrderResult = LoadOrder.InstallAll(LoadOrderPath, GameData.GameAppDataPath, out string LoadOrderStatus, GameData.GameDataPath, GameX.LoadOrderTxt);
            if (!LoadOrderResult) { LoadOrder.Result(LoadOrderResult, LoadOrderStatus); }
            Thread.Sleep(1000);
            checkedProgress.Stop();
        }

        /// <summary>
        /// Each file under the template maps to the same relative path in the game folder by
        /// replacing the template prefix, e.g. "&lt;template&gt;\Data\a.esp" becomes GamePath +
        /// "\Data\a.esp"; only files are passed on.
        /// </summary>
        private void FilesDelete(string templatePath)
        {
            if (!Directory.Exists(templatePath)) { return; }
            string[] files = Directory.GetFiles(templatePath, "*", SearchOption.AllDirectories);
            if (files.Length == 0 || files == null) { return; }
            foreach (string file in files) { FilesActions.FilesDelete(file.Replace(templatePath, GameData.GamePath)); }
        }

        private void ControlsSwitcher(bool condition)
        {
            // BeginInvoke queues the change, so when called from ItemCheck the list is disabled
            // after the handler returns.
            chModList.BeginInvoke(new InvokeDelegate(() => { chModList.Enabled = condition; }));
            CoreControl.btnBack.BeginInvoke(new InvokeDelegate(() => { CoreControl.btnBack.Enabled = condition; }));
        }
    }
}
