/*
 * Runs the custom action's installer in this process, as the installer would, with the first
 * argument passed as /AppLocation, then prints where the install log lies.
 */
using System;
using System.Collections;
using System.Configuration.Install;
using System.IO;
using LaunchAppCustomAction;

namespace InstallExample
{
    /// <summary>
    /// Does the installer's part for the custom action: InstallExample.exe [AppLocation]
    /// </summary>
    public class Program
    {
        static void Main(string[] args)
        {
            using (var installer = new Installer1())
            {
                // Without an argument the context has no AppLocation parameter.
                installer.Context = new InstallContext(null, args.Length > 0 ? new[] { "/AppLocation=" + args[0] } : null);
                installer.Install(new Hashtable());
            }
            Console.WriteLine("Install log: {0}", Path.Combine(Path.GetTempPath(), "HRO_SPA_Install.log"));
        }
    }
}
