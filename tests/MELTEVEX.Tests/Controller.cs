using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace MELTEVEX.Tests
{
    /// <summary>
    /// The controller stand-in behind a pseudo-terminal named COMn in the working folder, as
    /// stubs/start.sh runs it, with the given register overrides.
    /// </summary>
    internal sealed class Controller : IDisposable
    {
        private static int next = 70;
        private readonly Process socat;

        public readonly string Port = "COM" + Interlocked.Increment(ref next);

        public Controller(params string[] overrides)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LaserController.exe");
            string command = ("mono " + exe + " " + string.Join(" ", overrides)).Trim();
            socat = Process.Start(new ProcessStartInfo("socat", "pty,raw,echo=0,link=" + Port + " EXEC:\"" + command + "\"") { UseShellExecute = false });
            for (int i = 0; i < 100 && !File.Exists(Port); i++)
                Thread.Sleep(50);
            // The stand-in's own start under Mono.
            Thread.Sleep(300);
        }

        public Instr_Fiberlaser_200 Driver()
        {
            return new Instr_Fiberlaser_200(Port);
        }

        public void Dispose()
        {
            socat.Kill();
            socat.WaitForExit();
            File.Delete(Port);
        }
    }
}
