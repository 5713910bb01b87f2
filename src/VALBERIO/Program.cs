/*
 * Runs the main window only if no other instance holds the named mutex; a second launch shows an
 * error box and exits.
 */
namespace VALBERIO
{
    internal static class Program
    {
        /// <summary>
        ///  The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            ApplicationConfiguration.Initialize();
            Mutex mtx = new(true, "VALBERIO", out bool createdNew);
            if (createdNew)
            {
                new CommonApp.Load.Before();
                Application.Run(GUI.Common.Controls.mainWindow);
                // Keeps the mutex alive until the window closes.
                GC.KeepAlive(mtx);
            }
            else
            {
                MessageBox.Show("Приложение уже запущено", "Сообщение", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
