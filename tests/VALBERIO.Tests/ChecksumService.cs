/*
 * Starts the Python checksum service once per test process on a fixed local port, limited to ten
 * files per request and told to treat the files in the modpack folder as genuine. Start blocks
 * until the port accepts a TCP connection, and the service is killed when the process exits.
 */
using System.Diagnostics;
using System.Net.Sockets;

namespace VALBERIO.Tests
{
    /// <summary>
    /// The stand-in checksum service (stubs/checksum_service.py) on 127.0.0.1, started once and
    /// knowing the stand-in modpack archives as genuine.
    /// </summary>
    internal static class ChecksumService
    {
        public const int Port = 18765;
        private static Process Service;

        public static void Start()
        {
            // Later calls return at once, so every test can call Start.
            if (Service != null) { return; }
            string stubs = Path.Combine(Launcher.RepositoryFolder, "stubs");
            Service = Process.Start(new ProcessStartInfo("python3", $"\"{Path.Combine(stubs, "checksum_service.py")}\" --port {Port} --max-files 10 --genuine \"{Path.Combine(stubs, "modpack")}\"") { UseShellExecute = false });
            AppDomain.CurrentDomain.ProcessExit += (_sender, _e) => Service.Kill();
            Stopwatch watch = Stopwatch.StartNew();
            while (true)
            {
                // Retries every 100 ms; after 20 s the filter no longer matches and the
                // SocketException fails the caller.
                try { using TcpClient client = new("127.0.0.1", Port); return; }
                catch (SocketException) when (watch.Elapsed.TotalSeconds < 20) { Thread.Sleep(100); }
            }
        }
    }
}
