using System.IO;
using Microsoft.Win32;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// RestartService.exe on the stand-in service manager.
    /// </summary>
    public class ServiceTests
    {
        static void Install(string name, string status)
        {
            File.WriteAllText(Programs.ServiceFile(name), status);
        }

        static string Status(string name)
        {
            return File.ReadAllText(Programs.ServiceFile(name));
        }

        const string ServicesKey = @"SYSTEM\CurrentControlSet\Services\";

        // Mono keeps a registry key that this process has read, so each is read once, after the
        // program set it.
        static object StartType(string name)
        {
            return Registry.LocalMachine.OpenSubKey(ServicesKey + name).GetValue("Start");
        }

        static void InstallWithoutStartType(string name, string status)
        {
            Install(name, status);
            Registry.LocalMachine.DeleteSubKeyTree(ServicesKey + name, false);
        }

        [Fact]
        public void TwoArgumentsRestartTheService()
        {
            Install("RestartTest", "Stopped");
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
            Programs.Run("RestartService.exe", "EnableTest", "2000", "Enable");
            Assert.Equal("Running", Status("EnableTest"));
            Assert.Equal(2, StartType("EnableTest"));
            Install("StopTest", "Running");
            Programs.Run("RestartService.exe", "StopTest", "2000", "pause");
            Assert.Equal("Stopped", Status("StopTest"));
        }

        [Fact]
        public void OneArgumentDoesNothingAndBadTimeoutFallsBack()
        {
            Install("RulesTest", "Stopped");
            Assert.Equal(0, Programs.Run("RestartService.exe"));
            Programs.Run("RestartService.exe", "RulesTest");
            Assert.Equal("Stopped", Status("RulesTest"));
            Assert.Equal(0, Programs.Run("RestartService.exe", "RulesTest", "soon"));
            Assert.Equal("Running", Status("RulesTest"));
        }
    }
}
