using System.Diagnostics;

namespace VALBERIO.CommonApp.Misc.Functional
{
    internal static class Processes
    {
        /// <summary>
        /// Starts a program through the shell, in the launcher's own folder; runas asks for
        /// administrator rights. Backslashes become this system's folder separator, which the shell
        /// of a system other than Windows needs.
        /// </summary>
        public static void StartProcess(string path, bool runas)
        {
            ProcessStartInfo startInfo = new(path.Replace('\\', Path.DirectorySeparatorChar))
            {
                UseShellExecute = true,
                WorkingDirectory = Path.GetDirectoryName(Application.ExecutablePath),
            };
            if (runas) { startInfo.Verb = "runas"; }
            Process.Start(startInfo);
        }
    }
}
