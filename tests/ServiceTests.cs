/*
 * Tests run the service programs through Programs.Run and check what they change: each service's
 * status file and its registry Start value. Install writes a status as the whole content of a
 * service's file, and Status reads it back. Each test seeds a status, runs a program with
 * arguments, then asserts the exit code, the new status, the file's removal or the Start value.
 */
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// RestartService.exe and UninstSvc.exe on the stand-in service manager.
    /// </summary>
    public class ServiceTests
    {
        /// <summary>
        /// Overwrites any earlier status, so reusing a name resets that service.
        /// </summary>
        static void Install(string name, string status)
        {
            File.WriteAllText(Programs.ServiceFile(name), status);
        }

        static string Status(string name)
        {
            return File.ReadAllText(Programs.ServiceFile(name));
        }

        /// <summary>
        /// The trailing backslash lets a service name be appended directly.
        /// </summary>
        const string ServicesKey = @"SYSTEM\CurrentControlSet\Services\";

        // Mono keeps a registry key that this process has read, so each is read once, after the
        // program set it.
        static object StartType(string name)
        {
            // The value comes back boxed, and the tests compare it by value with int literals such
            // as 4.
            return Registry.LocalMachine.OpenSubKey(ServicesKey + name).GetValue("Start");
        }

        static void InstallWithoutStartType(string name, string status)
        {
            Install(name, status);
            // Passing false means a missing key raises no error; the program under test is then
            // expected to create the key before StartType reads it.
            Registry.LocalMachine.DeleteSubKeyTree(ServicesKey + name, false);
        }

        [Fact]
        public void TwoArgumentsRestartTheService()
        {
            Install("RestartTest", "Stopped");
            // The second argument, 2000, is the timeout; the test expects exit code 0 and a
            // Running status.
            Assert.Equal(0, Programs.Run("RestartService.exe", "RestartTest", "2000"));
            Assert.Equal("Running", Status("RestartTest"));
        }

        [Fact]
        public void ThirdArgumentDisablesEnablesOrStops()
        {
            InstallWithoutStartType("DisableTest", "Running");
            Programs.Run("RestartService.exe", "DisableTest", "2000", "disable");
            Assert.Equal("Stopped", Status("DisableTest"));
            Assert.Equal(4, StartType("DisableTest"));
            InstallWithoutStartType("EnableTest", "Stopped");
            // The capitalised Enable is expected to work like the lowercase disable above.
            Programs.Run("RestartService.exe", "EnableTest", "2000", "Enable");
            Assert.Equal("Running", Status("EnableTest"));
            Assert.Equal(2, StartType("EnableTest"));
            Install("StopTest", "Running");
            // Any other third word, here pause, is expected only to stop the service; Start is not
            // checked.
            Programs.Run("RestartService.exe", "StopTest", "2000", "pause");
            Assert.Equal("Stopped", Status("StopTest"));
        }

        [Fact]
        public void OneArgumentDoesNothingAndBadTimeoutFallsBack()
        {
            Install("RulesTest", "Stopped");
            Assert.Equal(0, Programs.Run("RestartService.exe"));
            // With only a name, the status must stay Stopped; the exit code is not asserted.
            Programs.Run("RestartService.exe", "RulesTest");
            Assert.Equal("Stopped", Status("RulesTest"));
            // A non-numeric timeout still restarts the service with exit code 0.
            Assert.Equal(0, Programs.Run("RestartService.exe", "RulesTest", "soon"));
            Assert.Equal("Running", Status("RulesTest"));
        }

        [Fact]
        public void UninstSvcStopsAndUninstallsBothServices()
        {
            Install("HroSvpAgentSiteManager", "Running");
            Install("HroSvpAgent", "Running");
            Assert.Equal(0, Programs.Run("UninstSvc.exe"));
            Assert.False(File.Exists(Programs.ServiceFile("HroSvpAgentSiteManager")));
            Assert.False(File.Exists(Programs.ServiceFile("HroSvpAgent")));
        }

        [Fact]
        public void UninstSvcSkipsMissingServiceAndProgram()
        {
            // HroSvpAgentSiteManager is not installed and BackSvc.exe is not there: HroSvpAgent is
            // still stopped, and stays installed.
            string dir = Directory.CreateDirectory(Path.Combine(Programs.ServicesDir, "app")).FullName;
            // The true flag overwrites copies left in the folder by an earlier run.
            foreach (var file in new[] { "UninstSvc.exe", "Hosts.dll", "FrontSvc.exe" })
                File.Copy(file, Path.Combine(dir, file), true);
            // File.Delete does not throw when the file is absent, so this works whether or not
            // another test installed the service.
            File.Delete(Programs.ServiceFile("HroSvpAgentSiteManager"));
            Install("HroSvpAgent", "Running");
            Assert.Equal(0, Programs.Run(Path.Combine(dir, "UninstSvc.exe")));
            Assert.Equal("Stopped", Status("HroSvpAgent"));
        }
    }
}
