using System.Diagnostics;

namespace VALBERIO.CommonApp.Misc.Functional
{
    internal static class Processes
    {
        /// <summary>
        /// Starts a program through the shell, in the launcher's own folder; runas asks for
        /// administrator rights.
        /// </summary>
        public static void StartProcess(string path, bool runas)
        {
            ProcessStartInfo startInfo = new(path)
            {
                UseShellExecute = true,
                WorkingDirectory = Path.GetDirectoryName(Application.ExecutablePath),
            };
            if (runas) { startInfo.Verb = "runas"; }
            Process.Start(startInfo);
        }
    }
}
