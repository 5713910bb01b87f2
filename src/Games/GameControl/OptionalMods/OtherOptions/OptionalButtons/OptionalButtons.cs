/*
 * Dispatches optional-mod button actions by name for one game view, and the only action handled is
 * "enblocal". That action opens the EnboostSettings dialog over the main window when enblocal.ini
 * exists in the game folder. Otherwise it shows the missing path in an error box.
 */
using VALBERIO.CommonApp.AppLang;
using VALBERIO.GUI.Games.GameControl.OptionalMods.OtherOptions.Enboost.GUI;
using VALBERIO.GUI.Common;
using System.Windows.Forms;
using System.IO;
using System;

namespace VALBERIO.GUI.Games.GameControl.OptionalMods.OtherOptions.OptionalButtons
{
    internal class OptionalButtons : BaseAll
    {
        private CoreControl CoreControl;

        public OptionalButtons(BaseControl.BaseControl baseControl, CoreControl coreControl) : base(baseControl)
        {
            CoreControl = coreControl;
        }

        public void ButtonActions(string action)
        {
            if (action == "enblocal")
                EnblocalAction();
        }

        private void EnblocalAction()
        {
            // TrimEnd drops trailing backslashes, so C:\Game\ becomes C:\Game\enblocal.ini with
            // one separator.
            string enblocalIni = GameData.GamePath.TrimEnd('\\') + "\\" + "enblocal.ini";
            if (File.Exists(enblocalIni))
                new EnboostSettings(BaseControl).ShowDialog(Controls.mainWindow);
            else
                MessageBox.Show(
                    CoreControl,
                    Strings.StringReplace(Strings.TextString.EnblocalFileNotFound, enblocalIni),
                    Strings.TextString.Error,
                    MessageBoxButtons.OK,
                    MessageBoxIcon.Error
                );
        }
    }
}
