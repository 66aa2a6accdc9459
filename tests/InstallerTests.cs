/*
 * Runs InstallExample in its own process, with NETSH_RULES naming a temp file where the netsh the
 * tests use records each rule it gets. The tests check what the install writes to the log and
 * which three firewall rules it adds.
 */
using System.IO;
using System.Linq;
using Xunit;

namespace BackEnd.Tests
{
    /// <summary>
    /// The custom action, installed by the example as the installer would, with the stand-in netsh.
    /// </summary>
    public class InstallerTests
    {
        /// <summary>
        /// A fixed temp path that the custom action writes and both tests read after their own run.
        /// </summary>
        static readonly string Log = Path.Combine(Path.GetTempPath(), "HRO_SPA_Install.log");

        [Fact]
        public void InstallLogsTheFolderAndWhiteListsThePrograms()
        {
            string rules = Path.GetTempFileName();
            System.Environment.SetEnvironmentVariable("NETSH_RULES", rules);
            Assert.Equal(0, Programs.Run("InstallExample.exe", "/opt/agent/"));
            Assert.Equal("/opt/agent/", File.ReadAllText(Log));
            // Each recorded line is cut from name= up to enable; AppLocation is joined straight
            // onto each program's file name, which is why the argument ends in a slash.
            Assert.Equal(new[]
            {
                "name=Draviria Remote Ops Service Processor Agent Service Manager dir=in action=allow program=/opt/agent/ServiceMgr.exe",
                "name=Draviria Remote Ops Service Processor Agent Site Manager dir=in action=allow program=/opt/agent/FrontSvc.exe",
                "name=Draviria Remote Ops Service Processor Agent dir=in action=allow program=/opt/agent/BackSvc.exe"
            }, File.ReadAllLines(rules).Select(line => line.Substring(line.IndexOf("name="), line.IndexOf(" enable") - line.IndexOf("name="))));
        }

        [Fact]
        public void InstallWithoutAppLocationLeavesTheLogEmpty()
        {
            // The old text shows that the install rewrites the log, leaving it empty when no
            // AppLocation is given.
            File.WriteAllText(Log, "old");
            Assert.Equal(0, Programs.Run("InstallExample.exe"));
            Assert.Equal("", File.ReadAllText(Log));
        }
    }
}
