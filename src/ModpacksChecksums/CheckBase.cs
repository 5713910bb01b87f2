/*
 * Shared base for the local and online checks: it toggles the controls around a running job and
 * owns the cancellation reset, using the token source each subclass declares.
 */
namespace VALBERIO.GUI.ModpacksChecksums
{
    internal abstract class CheckBase
    {
        public CoreControl CoreControl;
        public abstract CancellationTokenSource CancellationTask { get; set; }
        public abstract CancellationToken CancellationTaskToken { get; set; }
        /// <summary>
        /// Static, so one value covers both subclasses; each Start records its stage here.
        /// </summary>
        public static string ActiveObject;
        public bool ProgressBarBegin = false;
        public abstract void Start();
        public CheckBase(CoreControl coreControl)
        {
            CoreControl = coreControl;
            // Ensures a usable token exists before the first Start; during base construction it
            // goes through the subclass's property overrides.
            CancellationReset();
        }
        public void DisableControls()
        {
            Common.Controls.mainWindow.treeGamesList.Enabled = false;
            CoreControl.btnSelectFile.Enabled = false;
            CoreControl.btnCancel.Enabled = true;
            CoreControl.progressBar.Value = 0;
        }
        public void EnableControls()
        {
            Common.Controls.mainWindow.treeGamesList.Enabled = true;
            CoreControl.btnSelectFile.Enabled = true;
            CoreControl.btnCancel.Enabled = false;
            CoreControl.progressBar.Value = 0;
            ProgressBarBegin = false;
        }
        public void CancellationReset()
        {
            // Replaces the source rather than reusing it, because a cancelled source stays
            // cancelled; clearing ProgressBarBegin also ends any progress polling loop.
            if (CancellationTask != null) { CancellationTask.Dispose(); }
            CancellationTask = new CancellationTokenSource();
            CancellationTaskToken = CancellationTask.Token;
            ProgressBarBegin = false;
        }
    }
}
