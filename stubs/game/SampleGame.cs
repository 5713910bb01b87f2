// Stand-in for the game program of the sample game: it only records each start in started.log
// beside itself. stubs/setup.sh builds it with mcs.
using System;
using System.IO;
using System.Reflection;

[assembly: AssemblyFileVersion("1.2.3.4")]

class SampleGame
{
    static void Main(string[] args)
    {
        string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "started.log");
        File.AppendAllText(log, DateTime.Now.ToString("s") + " started in " + Environment.CurrentDirectory + " " + string.Join(" ", args) + "\n");
    }
}
