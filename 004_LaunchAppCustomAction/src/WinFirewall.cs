using System;
using System.Diagnostics;

namespace HiTrack
{
    /// <summary>
    /// Rules of the Windows firewall, set through netsh.
    /// </summary>
    public static class WinFirewall
    {
        /// <summary>
        /// Allows the program at path through the firewall under the rule name; throws when netsh
        /// refuses the rule.
        /// </summary>
        public static void WhiteListApp(string name, string path)
        {
            var startInfo = new ProcessStartInfo("netsh", string.Format("advfirewall firewall add rule name=\"{0}\" dir=in action=allow program=\"{1}\" enable=yes", name, path))
            {
                UseShellExecute = false,
                CreateNoWindow = true
            };
            using (var netsh = Process.Start(startInfo))
            {
                netsh.WaitForExit();
                if (netsh.ExitCode != 0)
                    throw new InvalidOperationException(string.Format("netsh could not add the firewall rule {0} (exit code {1}).", name, netsh.ExitCode));
            }
        }
    }
}
