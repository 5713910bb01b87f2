/*
 * Installs plugin lists into a game's load-order folder and reports the outcome to the user.
 * Install copies one list file, dropping entries whose plugin is absent from the game's data
 * folder and backing up any existing target with a timestamp before overwriting it. InstallAll
 * applies it to plugins.txt and optionally loadorder.txt, and Result shows the matching message
 * box.
 */
using static VALBERIO.CommonApp.AppLang.Strings;
using System.IO;
using System.Linq;
using System;
using System.Windows.Forms;

namespace VALBERIO.GUI.Games.Common
{
    internal static class LoadOrder
    {
        public static bool Install(string srcFile, string dstFile, out string errorMsg, string gameDataPath = "", string Enabled = "*")
        {
            errorMsg = "";
            try
            {
                //Copy Loadoder
                string dirName = Path.GetDirectoryName(dstFile)?.TrimEnd('\\');
                string fileNameOnly = Path.GetFileNameWithoutExtension(dstFile);
                // The target folder is created even if the source check below then fails.
                Directory.CreateDirectory(dirName);

                if (!File.Exists(srcFile))
                {
                    errorMsg = "Error installing the LoadOrder. Not all files were found.";
                    return false;
                }

                // The enabled marker is stripped only for the existence test, so a line like
                // *Foo.esp is kept unchanged when Foo.esp exists in the data folder.
                string[] lines = File.ReadAllLines(srcFile, App.Encoding).Where(file => File.Exists(gameDataPath.TrimEnd("\\".ToCharArray()) + "\\" + file.Replace("*", ""))).ToArray();

                if (File.Exists(dstFile))
                {
                    DateTime dt = DateTime.Now;
                    // The backup name carries the date and time down to the second with unpadded
                    // fields; two installs in the same second overwrite one backup.
                    string bakFile = $"{dirName}\\{fileNameOnly}_{dt.Year}_{dt.Month}_{dt.Day}_{dt.Hour}_{dt.Minute}_{dt.Second}.bak";
                    File.Copy(dstFile, bakFile, true);
                }

                if (File.Exists(dstFile))
                {
                    FileInfo fileInfo = new FileInfo(dstFile);
                    fileInfo.IsReadOnly = false;
                }

                File.WriteAllLines(dstFile, lines, App.Encoding);
                return true;
            }
            catch (Exception ex)
            {
                errorMsg = "Error installing the LoadOrder.\r\n" + ex.Message;
                return false;
            }
        }
        public static bool InstallAll(string srcDir, string dstDir, out string errorMsg, string gameDataPath, bool loadorder = false)
        {
            errorMsg = "";
            // plugins.txt is always installed; loadorder.txt only when requested and only if the
            // first install succeeded.
            bool result = Install(srcDir.TrimEnd('\\') + "\\plugins.txt", dstDir.TrimEnd('\\') + "\\plugins.txt", out errorMsg, gameDataPath, "*");
            if (!result) return result;
            if (loadorder)
                result = Install(srcDir.TrimEnd('\\') + "\\loadorder.txt", dstDir.TrimEnd('\\') + "\\loadorder.txt", out errorMsg, gameDataPath, "*");
            return result;
        }
        public static void Result(bool result, string errorMsg)
        {
            if (errorMsg == null) errorMsg = "Unknown error";
            if(result)
                MessageBox.Show(TextString.SuccessInstallLoadOrder, TextString.Message, MessageBoxButtons.OK, MessageBoxIcon.Information);
            else
                MessageBox.Show(TextString.FailedInstallLoadOrder + "\r\n" + errorMsg, TextString.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
