/*
 * Lets the user pick files, computes a SHA-1 hash of each on a worker thread while a polling loop
 * reads the open stream to drive the progress bar, and then starts CheckOnline. The static lists
 * are shared with CheckOnline, which matches server results to Files by position, so files are
 * hashed one at a time in selection order. A failure or cancellation shows an error and skips the
 * online step.
 */
using System.Security.Cryptography;

namespace VALBERIO.GUI.ModpacksChecksums
{
    internal class Check : CheckBase
    {
        private delegate void InvokeDelegate();
        /// <summary>
        /// Set by GetHashSha1 for each file and read on other threads by ProgressBarRun and
        /// CreateMsg; it refers to the most recently opened file.
        /// </summary>
        public FileStream FS;
        private string GetHashErrorMsg;
        private bool GetHashError = false;
        /// <summary>
        /// Static so CheckOnline can read it; its order must match Hashes, because the server's
        /// answer is paired with it by index.
        /// </summary>
        public static List<string> Files = new();
        public static List<string> Hashes = new();
        public static List<string> HashesAndFiles = new();
        public static string HashesJson = "";
        public CheckOnline CheckOnline;
        public Task<byte[]> CheckSumTask;
        public override CancellationTokenSource CancellationTask { get; set; }
        public override CancellationToken CancellationTaskToken { get; set; }
        public Check(CoreControl coreControl) : base(coreControl)
        {
            CheckOnline = new(CoreControl);
        }
        public override void Start()
        {
            ActiveObject = "Check";
            if (!SelectFiles())
            {
                return;
            }
            CheckFilesAsync();
        }
        public bool SelectFiles()
        {
            CoreControl.openFileDialog.Title = CommonApp.AppLang.Strings.TextString.SelectFiles;
            if (CoreControl.openFileDialog.ShowDialog() == DialogResult.OK)
            {
                Files.Clear();
                // Only an OK result replaces the list; a dismissed dialog keeps the previous
                // selection and Start returns without hashing.
                Files = CoreControl.openFileDialog.FileNames.ToList();
                return true;
            }
            else
            {
                return false;
            }

        }
        private async void CheckFilesAsync()
        {
            Hashes.Clear();
            HashesAndFiles.Clear();
            HashesJson = "";
            GetHashError = false;
            GetHashErrorMsg = "";
            DisableControls();
            foreach (var file in Files)
            {
                // Cancellation stops before the next file, as a failure, so that no online check
                // runs on part of the files; a file already being hashed is stopped through the
                // token inside GetHashSha1.
                if (CancellationTaskToken.IsCancellationRequested) { GetHashErrorMsg = new OperationCanceledException().Message; GetHashError = true; break; }
                // Awaiting each file in turn keeps Hashes in the same order as Files. A failure on
                // one file does not stop the loop: later files are still hashed, and the message
                // of the last failure is the one shown.
                await Task.Run(() => GetHashSha1(file, "0"));
            }
            EnableControls();
            if (GetHashError)
            {
                CoreControl.txtInformation.Text = CommonApp.AppLang.Strings.TextString.CalculatedCheckSumFailed + GetHashErrorMsg;
            }
            else
            {
                CoreControl.txtInformation.Lines = HashesAndFiles.ToArray();
                CheckOnline.Start();
            }
            // Gives this object a fresh token so a cancel from this run does not abort the next
            // one; CheckOnline has its own token source.
            CancellationReset();
        }
        private void GetHashSha1(string file, string defaultValue = "0")
        {
            if (File.Exists(file))
            {
                try
                {
                    FS = File.OpenRead(file);
                    CreateMsg(HashesAndFiles);
                    using SHA1 sha1 = SHA1.Create();
                    CheckSumTask = sha1.ComputeHashAsync(FS, CancellationTaskToken);
                    ProgressBarRun();
                    // Blocks this worker thread; a cancel ends the wait with
                    // OperationCanceledException, which the catch below records as a failure.
                    CheckSumTask.Wait(CancellationTaskToken);
                    // BitConverter yields pairs such as 0A-FF; removing the dashes gives 0AFF, so
                    // a 20-byte SHA-1 becomes 40 hex characters.
                    string hashStr = BitConverter.ToString(CheckSumTask.Result).Replace("-", string.Empty).ToUpper();
                    Hashes.Add(hashStr);
                    HashesAndFiles.Add(CommonApp.AppLang.Strings.StringReplace(CommonApp.AppLang.Strings.TextString.ChecksumFileCalculated, Path.GetFileName(file)));
                    HashesAndFiles.Add("");
                }
                catch (Exception ex)
                {
                    GetHashErrorMsg = ex.Message;
                    GetHashError = true;
                }
                finally
                {
                    // Releases the file; ProgressBarRun reads 0 from the closed stream.
                    FS?.Dispose();
                }
            }
            else
            {
                GetHashErrorMsg = "The checksum could not be verified. The file " + file + " was not found.";
                GetHashError = true;
            }
        }
        private void CreateMsg(List<string> lines)
        {
            // Works on a copy so the UI thread never reads HashesAndFiles while the worker adds to
            // it; BeginInvoke is needed because this runs off the UI thread.
            List<string> newLines = new();
            newLines.AddRange(lines);
            newLines.Add(CommonApp.AppLang.Strings.TextString.CalculatedCheckSumFile + Path.GetFileName(FS.Name));
            CoreControl.txtInformation.BeginInvoke(new InvokeDelegate(() => CoreControl.txtInformation.Lines = newLines.ToArray()));
        }

        private async void ProgressBarRun()
        {
            ProgressBarBegin = true;
            await Task.Run(() =>
            {
                while (ProgressBarBegin)
                {
                    long fspos = 0, fslen = 100;
                    try { fspos = FS?.Position ?? 0; fslen = FS?.Length ?? 100; }
                    catch (ObjectDisposedException) { }
                    // An empty file would divide by zero; using 100 as the divisor yields 0%
                    // instead.
                    if (fslen == 0)
                    {
                        fslen = 100;
                    }
                    // For example, 30 of 120 bytes read gives 30 * 100 / 120 = 25; any result
                    // above 100 is shown as 0.
                    long prbvalue = fspos * 100 / fslen;
                    prbvalue = prbvalue <= 100 ? prbvalue : 0;
                    CoreControl.BeginInvoke(new InvokeDelegate(() => CoreControl.progressBar.Value = Convert.ToInt32(prbvalue)));
                    // Polls twice a second until EnableControls or CancellationReset clears
                    // ProgressBarBegin; the bar is then reset to empty.
                    Thread.Sleep(500);
                }
            });
            CoreControl.BeginInvoke(new InvokeDelegate(() => CoreControl.progressBar.Value = 0));
        }
    }
}
