/*
 * Drives the ModpacksChecksums page against the checksum service and checks the verdict text and
 * colours it shows. Check opens the page, reaches its private Check object and CheckFilesAsync by
 * reflection, sets the file list, and pumps the UI until the online step has finished or the
 * hashing error appears. The tests cover a mix of genuine, renamed and unknown files, an error
 * reply from the service, an unreadable file and a cancel before hashing.
 */
using System.Reflection;
using VALBERIO.GUI.Common;
using VALBERIO.GUI.ModpacksChecksums;

namespace VALBERIO.Tests
{
    public class ChecksumTests
    {
        /// <summary>
        /// Checks the files as the Select files button does once they are picked, and waits for
        /// the verdict.
        /// </summary>
        private static CoreControl Check(string[] files, bool cancel = false)
        {
            ChecksumService.Start();
            Launcher.Start("ModpacksChecksums");
            CoreControl page = (CoreControl)Controls.mainWindow.panelGames.Controls[0];
            Check check = (Check)typeof(CoreControl).GetField("Check", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(page);
            // Files is static, so it is set on the type rather than on the page's instance.
            GUI.ModpacksChecksums.Check.Files = files.ToList();
            if (cancel) { check.CancellationTask.Cancel(); }
            // The returned task is not awaited here; WaitUntil below keeps the UI running until
            // the result is shown.
            typeof(Check).GetMethod("CheckFilesAsync", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(check, null);
            // && binds tighter than ||: either the online step has finished with the button
            // enabled again and the progress bar no longer at its start, or hashing has failed.
            Launcher.WaitUntil(() => page.btnSelectFile.Enabled && !check.CheckOnline.ProgressBarBegin && CheckBase.ActiveObject == "CheckOnline" || page.txtInformation.Text.StartsWith("The checksum could not"));
            Launcher.Pump(300);
            return page;
        }

        [Fact]
        public void GenuineRenamedAndOtherFilesAreToldApart()
        {
            string folder = Scratch.Folder(), stubs = Path.Combine(Launcher.RepositoryFolder, "stubs", "modpack");
            File.Copy(Path.Combine(stubs, "SampleModpack.7z"), Path.Combine(folder, "SampleModpack.7z"));
            // The components archive under another name, which the service reports as genuine with
            // both names in the verdict.
            File.Copy(Path.Combine(stubs, "SampleComponents.zip"), Path.Combine(folder, "renamed.zip"));
            // The verdict lines come out in this file order.
            string[] files = { Path.Combine(folder, "renamed.zip"), Scratch.Write(folder, "other.bin", "not a modpack file"), Path.Combine(folder, "SampleModpack.7z") };
            Launcher.Run(() =>
            {
                RichTextBox text = Check(files).txtInformation;
                string[] verdicts =
                {
                    "! renamed.zip is a genuine modpack file under another name. Your file name: [renamed.zip] Modpack file name: [SampleComponents.zip].",
                    "✕ other.bin is not a genuine modpack file.",
                    "✓ File SampleModpack.7z is a genuine modpack file.",
                };
                // Blank lines between verdicts are dropped before comparing.
                Assert.Equal(verdicts, text.Lines.Where(line => line.Length > 0));
                // Each verdict's colour is read by selecting its text: blue for the renamed file,
                // red for the unknown one, green for the genuine one.
                Color[] colours = verdicts.Select(line => { text.Select(text.Find(line), line.Length); return text.SelectionColor; }).ToArray();
                Assert.Equal(new[] { Color.Blue, Color.Red, Color.Green }, colours);
                // The checked files are released.
                using (new FileStream(files[2], FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
            });
        }

        [Fact]
        public void AnErrorReplyShowsItsMessage()
        {
            string folder = Scratch.Folder();
            // Eleven files, one more than the service's limit of ten, so the service replies with
            // an error and the page shows its message last.
            string[] files = Enumerable.Range(0, 11).Select(i => Scratch.Write(folder, $"{i}.bin", i.ToString())).ToArray();
            Launcher.Run(() => Assert.EndsWith("The request could not be read: more than 10 files", Check(files).txtInformation.Text.TrimEnd()));
        }

        [Fact]
        public void AFileThatCannotBeReadStopsTheCheck()
        {
            string missing = Path.Combine(Scratch.Folder(), "missing.7z");
            // A missing file fails the hashing step, which stops the check and shows the
            // file-not-found message.
            Launcher.Run(() => Assert.Equal($"The checksum could not be calculated: The checksum could not be verified. The file {missing} was not found.", Check(new[] { missing }).txtInformation.Text));
            // A cancel before the next file stops the check too, with no online check.
            string file = Scratch.Write(Scratch.Folder(), "a.bin", "a");
            // Cancelling before CheckFilesAsync runs stops the hashing at the first file, so the
            // cancel message is the whole text.
            Launcher.Run(() => Assert.Equal("The checksum could not be calculated: The operation was canceled.", Check(new[] { file }, true).txtInformation.Text));
        }
    }
}
