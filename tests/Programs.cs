using System;
using System.Diagnostics;
using System.IO;

namespace BackEnd.Tests
{
    /// <summary>
    /// Runs the programs built beside the tests under Mono, as their users do, with the stand-in
    /// service manager in a folder of its own.
    /// </summary>
    static class Programs
    {
        public static readonly string ServicesDir = Path.Combine(Path.GetTempPath(), "services-" + Guid.NewGuid());

        static Programs()
        {
            Directory.CreateDirectory(ServicesDir);
            Environment.SetEnvironmentVariable("SERVICES_DIR", ServicesDir);
        }

        public static int Run(string exe, params string[] args)
        {
            var startInfo = new ProcessStartInfo("mono", "\"" + Path.Combine(AppDomain.CurrentDomain.BaseDirectory, exe) + "\" " + string.Join(" ", args))
            {
                UseShellExecute = false
            };
            using (var process = Process.Start(startInfo))
            {
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        public static string ServiceFile(string name)
        {
            return Path.Combine(ServicesDir, name);
        }
    }
}
