/*
 * Detects the video memory size with dxdiag and writes it, with a matching reserved-memory size,
 * into the game's enblocal.ini. UpdateDxdiagDataAsync moves the work to a pool thread, shows a
 * progress dialog over CallingForm and runs dxdiag hidden to produce an XML report. It then reads
 * the largest DisplayMemory value from that report and maps it to a reserved size through two
 * parallel tables. A successful read saves both values to the INI file, while a failed one leaves
 * the dialog open with an OK button. Every UI change and message box is marshalled through Invoke,
 * and ActiveForm tracks which window those messages should appear over.
 */
using VALBERIO.CommonApp.AppLang;
using VALBERIO.CommonApp.Misc.Functional.INI;
using VALBERIO.GUI.Games.GameControl.BaseControl;
using VALBERIO.GUI.Games.GameControl.OptionalMods.OtherOptions.Enboost.GUI;
using System.Diagnostics;
using System.Xml.Linq;

namespace VALBERIO.GUI.Games.GameControl.OptionalMods.OtherOptions.Enboost
{
    /// <summary>
    /// Holds the detection state between the worker steps; the memory fields use -1 to mean
    /// unknown.
    /// </summary>
    class Enboost : BaseAll
    {
        /// <summary>
        /// The caller's hook, assigned to callbackFunction, is invoked on the UI thread by
        /// UpdateDxdiagFileEnd when a run finishes.
        /// </summary>
        public delegate void CallbackFunction();
        private delegate void InvokeDelegate();

        public string EnblocalFile;
        /// <summary>
        /// When true, StartDxdiag does not run dxdiag, so UpdateDxdiagData reads whatever report
        /// already sits at DxdiagFile.
        /// </summary>
        public bool EnblocalFileEx;
        public ContainerControl CallingForm;
        /// <summary>
        /// Window that message boxes are parented to: the progress dialog while it is open,
        /// otherwise CallingForm.
        /// </summary>
        public ContainerControl ActiveForm;
        /// <summary>
        /// Set by each outcome of a run and read by UpdateDxdiagFileEnd to decide on the success
        /// message.
        /// </summary>
        public bool Error;
        public CallbackFunction callbackFunction;

        private UpdateDxdiagFile UpdateDxdiagFile;
        private IniFileWinApi IniFileWinApi;

        private bool UpdateDxdiagSuccessMsg;

        public int VideoMemorySizeMb = -1;
        public int ReservedMemorySizeMb = -1;

        private Process dxdiagProcess;
        // The dxdiag report, beside the program, where StartDxdiag has it written.
        private readonly string DxdiagFile = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "AppResources", "dxdiag.xml");

        //64 128 256 384 512 640 768  896  1024 
        private List<int> RMSValues = new() { 64, 128, 256, 384, 512, 640, 768, 896, 1024 };

        //256 512 1024 1536 2048 2560 3072 3584 4096 
        private List<int> VMSValues = new() { 256, 512, 1024, 1536, 2048, 2560, 3072, 3584, 4096 };



        public Enboost(BaseControl.BaseControl baseControl) : base(baseControl)
        {
            // The INI path is built from the game folder with a literal backslash separator.
            EnblocalFile = this.BaseControl.GameData.GamePath + "\\enblocal.ini";
            IniFileWinApi = new IniFileWinApi(EnblocalFile);
        }


        /// <summary>
        /// Task.Run keeps the dxdiag wait and the XML parsing off the UI thread. The flag is stored
        /// in a field because it is only checked at the end of the run, in UpdateDxdiagFileEnd.
        /// </summary>
        public async void UpdateDxdiagDataAsync(bool successMsg = false)
        {
            UpdateDxdiagSuccessMsg = successMsg;
            await Task.Run(() => UpdateDxdiagData());
        }



        /// <summary>
        /// Picks the VMSValues entry nearest to the detected size and returns the RMSValues entry
        /// at the same index. For example, 3000 is nearest to 3072 at index 6, which gives 768.
        /// Anything above 4096 gives 1024.
        /// </summary>
        public int VMStoRMS()
        {
            if (VideoMemorySizeMb == -1)
                return -1;

            // The strict < keeps the later value on a tie. For example, 1280 sits 256 away from
            // both 1024 and 1536, so 1536 wins and the result is 384.
            var nearestNumber = VMSValues.Aggregate((x, y) => Math.Abs(x - VideoMemorySizeMb) < Math.Abs(y - VideoMemorySizeMb) ? x : y);
            int nearestIndex = VMSValues.IndexOf(nearestNumber);
            return RMSValues[nearestIndex];
        }



        private void EnblocalFileSave()
        {
            // A missing INI file is reported as an error and not created, and the run still ends
            // through UpdateDxdiagFileEnd.
            if (!File.Exists(EnblocalFile))
            {
                Error = true;
                MsgOnActiveForm(Strings.StringReplace(Strings.TextString.EnblocalFileNotFound, EnblocalFile), Strings.TextString.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                UpdateDxdiagFileEnd();
                return;
            }

            try
            {
                // Both keys are written under the MEMORY section using the values current at this
                // point.
                IniFileWinApi.Write("MEMORY", "ReservedMemorySizeMb", ReservedMemorySizeMb.ToString());
                IniFileWinApi.Write("MEMORY", "VideoMemorySizeMb", VideoMemorySizeMb.ToString());
                Error = false;
            }
            catch (Exception ex)
            {
                MsgOnActiveForm("Failed to save changes to the file " + EnblocalFile + "\r\n\r\n" + ex.Message, Strings.TextString.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                Error = true;
            }

            UpdateDxdiagFileEnd();
        }



        /// <summary>
        /// Unlike the success path, the dialog is left open and turned into a failure notice with
        /// an OK button. Its click handler closes the dialog and returns ActiveForm to CallingForm.
        /// </summary>
        private void UpdateDxdiagFileFailFunction()
        {
            Error = true;
            UpdateDxdiagFile.TimerEnabled = false;

            CallingForm.Invoke(new InvokeDelegate(() =>
            {
                UpdateDxdiagFile.lbLabel.Text = Strings.TextString.AfterUpdateDxdiagFail;
                UpdateDxdiagFile.btnControl.Text = Strings.TextString.OK;
                UpdateDxdiagFile.btnControl.Visible = true;
                UpdateDxdiagFile.lbProgress.Text = "";
                UpdateDxdiagFile.lbProgressCaption.Text = "";

                UpdateDxdiagFile.btnControlClickFunction = () =>
                {
                    UpdateDxdiagFile.Close();
                    UpdateDxdiagFile.Dispose();
                    ActiveForm = CallingForm;
                };
            }));

            UpdateDxdiagFileEnd();
        }



        /// <summary>
        /// The dialog is closed before saving, so ActiveForm is back on CallingForm when
        /// EnblocalFileSave shows a message.
        /// </summary>
        private void UpdateDxdiagFileSuccessFunction()
        {
            Error = false;
            UpdateDxdiagFile.TimerEnabled = false;
            UpdateDxdiagFileClose();
            ReservedMemorySizeMb = VMStoRMS();
            EnblocalFileSave();
        }



        private void UpdateDxdiagFileClose()
        {
            CallingForm.Invoke(new InvokeDelegate(() =>
            {
                UpdateDxdiagFile.Close();
                UpdateDxdiagFile.Dispose();
                ActiveForm = CallingForm;
            }));
        }



        /// <summary>
        /// Invoke is synchronous, so the callback has finished before any success message is shown.
        /// </summary>
        private void UpdateDxdiagFileEnd()
        {
            if (callbackFunction != null)
                CallingForm.Invoke(new InvokeDelegate(() => { callbackFunction(); }));

            // The summary message appears only when nothing failed and the caller passed
            // successMsg as true.
            if (Error == false && UpdateDxdiagSuccessMsg == true)
                MsgOnActiveForm(Strings.StringReplace(Strings.TextString.UpdateDxdiagSuccessMsg, VideoMemorySizeMb.ToString(), ReservedMemorySizeMb.ToString()), Strings.TextString.Message, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }



        private void CreateUpdateDxdiagFileDlg()
        {
            UpdateDxdiagFile = new UpdateDxdiagFile();
            // Pointing ActiveForm at the dialog makes messages raised during detection appear over
            // it.
            ActiveForm = UpdateDxdiagFile;
            UpdateDxdiagFile.Text = Strings.TextString.AutomaticParameterSetting + " " + Strings.TextString.Enboost;
        }



        private void UpdateDxdiagData()
        {
            CreateUpdateDxdiagFileDlg();

            UpdateDxdiagFile.lbLabel.Text = Strings.TextString.UpdateDxdiagFile;
            UpdateDxdiagFile.Text = Strings.TextString.AutomaticParameterSetting + " " + Strings.TextString.Enboost;
            UpdateDxdiagFile.btnControl.Visible = false;

            try
            {
                // BeginInvoke returns at once, so the modal ShowDialog runs on the UI thread while
                // this worker goes on to run dxdiag.
                CallingForm.BeginInvoke(new InvokeDelegate(() => { UpdateDxdiagFile.ShowDialog(CallingForm); }));
                StartDxdiag();

                // The report is read where StartDxdiag has it written, next to the executable.
                if (!File.Exists(DxdiagFile))
                {
                    VideoMemorySizeMb = -1;
                    ReservedMemorySizeMb = -1;
                    throw new Exception("File not found: dxdiag.xml");
                }

                VideoMemorySizeMb = ParseDxdiagXml();
                // A zero size is also treated as the unknown marker, so the fail branch below
                // handles it.
                VideoMemorySizeMb = (VideoMemorySizeMb == 0) ? -1 : VideoMemorySizeMb;
                ReservedMemorySizeMb = VMStoRMS();

                if (VideoMemorySizeMb == -1)
                {
                    UpdateDxdiagFileFailFunction();
                }
                else
                {
                    UpdateDxdiagFileSuccessFunction();
                }

            }
            catch (Exception ex)
            {
                Error = true;
                MsgOnActiveForm(Strings.TextString.AfterUpdateDxdiagFail + "\r\n\r\n" + ex.Message, Strings.TextString.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
                UpdateDxdiagFileClose();
                UpdateDxdiagFileEnd();
            }

        }



        /// <summary>
        /// Returns the largest DisplayMemory among all display devices, or -1. Any exception is
        /// turned into -1, including missing elements, unreadable XML and an empty device list,
        /// where Max throws.
        /// </summary>
        private int ParseDxdiagXml()
        {
            try
            {
                string xml = File.ReadAllText(DxdiagFile);
                IEnumerable<XElement> elements = XDocument.Parse(xml).Element("DxDiag").Element("DisplayDevices").Elements("DisplayDevice");

                List<int> displayMemory = new();

                foreach (XElement element in elements)
                {
                    string memoryString = element.Element("DisplayMemory").Value;
                    // Keeps only the digits, so "4096 MB" becomes 4096. A value that fails to
                    // parse, such as one that overflows int, leaves memory as 0.
                    int.TryParse(string.Join("", memoryString.Where(char.IsDigit)), out int memory);
                    displayMemory.Add(memory);
                }

                var maxMemory = displayMemory.Max();
                return (maxMemory > 0) ? maxMemory : -1;
            }
            catch { return -1; }
        }



        private void StartDxdiag()
        {
            FileInfo exeFile = new (Application.ExecutablePath);
            string exePath = exeFile.DirectoryName.TrimEnd('\\');

            if (EnblocalFileEx == false)
            {
                dxdiagProcess = new Process();
                dxdiagProcess.StartInfo.FileName = "dxdiag";
                // /x makes dxdiag save its XML report at the same location that DxdiagFile reads.
                dxdiagProcess.StartInfo.Arguments = "/dontskip /whql:off /x \"" + exePath + "\\AppResources\\dxdiag.xml" + "\"";

                dxdiagProcess.StartInfo.UseShellExecute = false;
                dxdiagProcess.StartInfo.RedirectStandardOutput = true;
                dxdiagProcess.StartInfo.RedirectStandardError = true;
                dxdiagProcess.StartInfo.ErrorDialog = false;
                dxdiagProcess.StartInfo.StandardErrorEncoding = App.Encoding;
                dxdiagProcess.StartInfo.StandardOutputEncoding = App.Encoding;
                // The process runs without a visible window, and this call blocks until
                // DxdiagProcessController returns.
                dxdiagProcess.StartInfo.CreateNoWindow = true;
                dxdiagProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;

                dxdiagProcess.Start();
                DxdiagProcessController(dxdiagProcess);
                dxdiagProcess.Dispose();
            }
        }



        /// <summary>
        /// Returns normally only once dxdiag has exited, and otherwise throws after the user agrees
        /// to stop it.
        /// </summary>
        private void DxdiagProcessController(Process dxdiagProcess)
        {
            //Подождать завершения процесса dxdiag
            Stopwatch Timer = new();
            Timer.Start();

            // Busy-waits on the worker thread without sleeping. After five minutes the user is
            // asked whether to stop it; answering No waits five more minutes before asking again.
            while (!dxdiagProcess.HasExited)
            {
                if (Timer.ElapsedMilliseconds > 300000)
                {
                    if (MsgOnActiveForm(Strings.TextString.DxdiagProcessWaitLong, Strings.TextString.Message, MessageBoxButtons.YesNo, MessageBoxIcon.Information) == DialogResult.Yes)
                    {
                        // Kill can fail if the process exits in the meantime; that error is
                        // ignored, and the thrown message still reaches UpdateDxdiagData's catch.
                        try { dxdiagProcess.Kill(); } catch { }
                        throw new Exception(Strings.TextString.DxdiagProcessKilled);
                    }
                    Timer.Restart();
                }
            }
        }



        private DialogResult MsgOnActiveForm(string msg, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            DialogResult dr = DialogResult.None;

            // Once the dialog has been closed or disposed, or has no handle yet, messages fall
            // back to CallingForm.
            if (ActiveForm == null || !ActiveForm.IsHandleCreated || ActiveForm.IsDisposed)
            {
                ActiveForm = CallingForm;
            }

            // Invoke blocks this thread until the message box is dismissed, so dr holds the user's
            // answer when it is returned.
            ActiveForm.Invoke(new InvokeDelegate(() =>
            {
                dr = MessageBox.Show(ActiveForm, msg, caption, buttons, icon);
            }));
            return dr;
        }

    }
}
