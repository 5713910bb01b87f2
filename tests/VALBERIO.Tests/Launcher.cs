using System.Collections.Concurrent;
using System.Diagnostics;
using System.Runtime.ExceptionServices;
using VALBERIO.CommonApp.Load;
using VALBERIO.GUI.Common;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VALBERIO.Tests
{
    /// <summary>
    /// Runs the launcher the way Program does, on one UI thread that all tests share.
    /// </summary>
    internal static class Launcher
    {
        private static readonly BlockingCollection<Action> Queue = new();
        public static readonly string ProgramFolder = AppDomain.CurrentDomain.BaseDirectory;
        public static readonly string RepositoryFolder = FindRepository();
        public const string DxdiagMemory = "4096 MB";

        static Launcher()
        {
            // The stand-ins for the programs the launcher starts (explorer, dxdiag).
            Environment.SetEnvironmentVariable("PATH", Path.Combine(RepositoryFolder, "stubs", "bin") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            Environment.SetEnvironmentVariable("DXDIAG_MEMORY", DxdiagMemory);
            try { ReportInTheWorkingFolder(); }
            catch (UnauthorizedAccessException) { } // only the tests of the dxdiag report then fail
            Thread thread = new(() => { foreach (Action action in Queue.GetConsumingEnumerable()) { action(); } }) { IsBackground = true };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
        }

        /// <summary>
        /// Enboost has dxdiag write its report beside the running program, here the test host,
        /// and reads it there: it is linked to the report of the program folder, that the tests
        /// write and read.
        /// </summary>
        private static void ReportInTheWorkingFolder()
        {
            string hostReports = Path.Combine(Path.GetDirectoryName(Application.ExecutablePath), "AppResources");
            if (Path.GetFullPath(hostReports) == Path.GetFullPath(Path.Combine(ProgramFolder, "AppResources"))) { return; }
            Directory.CreateDirectory(hostReports);
            using System.Diagnostics.Process link = System.Diagnostics.Process.Start("ln", $"-sf \"{Path.Combine(ProgramFolder, "AppResources", "dxdiag.xml")}\" \"{Path.Combine(hostReports, "dxdiag.xml")}\"");
            link.WaitForExit();
        }

        public static void Run(Action action)
        {
            Exception error = null;
            using ManualResetEventSlim done = new();
            Queue.Add(() =>
            {
                try { action(); }
                catch (Exception ex) { error = ex; }
                finally { done.Set(); }
            });
            done.Wait();
            if (error != null) { ExceptionDispatchInfo.Capture(error).Throw(); }
        }

        /// <summary>
        /// Starts the program as Program.Main does, with the given game saved as the active one
        /// (with none, the settings stay as the last run left them), and shows its main window.
        /// </summary>
        public static void Start(string activeGame = "SampleGame")
        {
            Environment.CurrentDirectory = ProgramFolder;
            if (activeGame != null) File.WriteAllText(Path.Combine("AppResources", "Settings.xml"), $"<Settings><ActiveGame>{activeGame}</ActiveGame><ChecksumService>http://127.0.0.1:{ChecksumService.Port}/api/</ChecksumService></Settings>");
            Controls.mainWindow?.Dispose();
            Controls.GamesX.Clear();
            Controls.Games.Clear();
            Controls.ActiveGameControl = null;
            new Before();
            Controls.mainWindow.Show();
            WaitUntil(() => Controls.mainWindow.IsHandleCreated);
        }

        /// <summary>
        /// Pumps the UI thread's messages until the condition holds.
        /// </summary>
        public static void WaitUntil(Func<bool> condition, int seconds = 30)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!condition())
            {
                if (watch.Elapsed.TotalSeconds > seconds) { throw new TimeoutException("The condition did not come true."); }
                Application.DoEvents();
                Dialogs.Current?.Poll();
                Thread.Sleep(20);
            }
        }

        public static void Pump(int milliseconds)
        {
            Stopwatch watch = Stopwatch.StartNew();
            WaitUntil(() => watch.ElapsedMilliseconds > milliseconds);
        }

        private static string FindRepository()
        {
            DirectoryInfo folder = new(AppDomain.CurrentDomain.BaseDirectory);
            while (!Directory.Exists(Path.Combine(folder.FullName, "stubs"))) { folder = folder.Parent; }
            return folder.FullName;
        }
    }

    /// <summary>
    /// Answers the dialogs that open while it lives, from its timer and from every wait: message
    /// boxes get the given answer and their texts are kept; any other modal dialog goes to
    /// onDialog once.
    /// </summary>
    internal sealed class Dialogs : IDisposable
    {
        public static Dialogs Current;
        public readonly List<string> Messages = new();
        private readonly System.Windows.Forms.Timer Timer = new() { Interval = 100 };
        private readonly HashSet<Form> Seen = new();
        private readonly DialogResult Answer;
        private readonly Action<Form> OnDialog;

        public Dialogs(DialogResult answer = DialogResult.OK, Action<Form> onDialog = null)
        {
            Answer = answer;
            OnDialog = onDialog;
            Current = this;
            Timer.Tick += (_sender, _e) => Poll();
            Timer.Start();
        }

        public void Poll()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
            {
                if (form.GetType().Name == "MessageBoxForm" && Seen.Add(form))
                {
                    Messages.Add(string.Join(" ", form.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                        .Where(field => field.FieldType == typeof(string)).Select(field => field.GetValue(form))));
                    form.DialogResult = Answer;
                }
                else if (form.Modal && Seen.Add(form) && OnDialog != null)
                {
                    // Run from the form's message loop, not from this timer's tick, so that the
                    // timer goes on answering the dialogs that open meanwhile.
                    form.BeginInvoke(new Action(() =>
                    {
                        try { OnDialog(form); }
                        catch (Exception ex) { Error ??= ex; form.Close(); }
                    }));
                }
            }
        }

        private Exception Error;

        /// <summary>
        /// Ends the answering; a failure in onDialog is thrown here.
        /// </summary>
        public void Dispose()
        {
            Current = null;
            Timer.Dispose();
            if (Error != null) { ExceptionDispatchInfo.Capture(Error).Throw(); }
        }
    }
}
