// Stand-in for the Windows service manager, built only where the build is not on Windows: Mono's
// ServiceController throws NotImplementedException on Linux. A service is installed when a file
// named after it lies in the folder SERVICES_DIR (default <temp>/services); the file holds the
// status that Stop and Start last set, "Running" or "Stopped".
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped,
        Running
    }

    public class ServiceController
    {
        public ServiceController()
        {
        }

        public ServiceController(string name)
        {
            ServiceName = name;
        }

        public string ServiceName { get; set; }

        internal static string Folder
        {
            get { return Environment.GetEnvironmentVariable("SERVICES_DIR") ?? Path.Combine(Path.GetTempPath(), "services"); }
        }

        private string StatusFile
        {
            get { return Path.Combine(Folder, ServiceName); }
        }

        public ServiceControllerStatus Status
        {
            get
            {
                if (!File.Exists(StatusFile))
                    throw new InvalidOperationException("Service " + ServiceName + " was not found.");
                return (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), File.ReadAllText(StatusFile).Trim());
            }
        }

        public void Stop()
        {
            SetStatus(ServiceControllerStatus.Stopped);
        }

        public void Start()
        {
            SetStatus(ServiceControllerStatus.Running);
        }

        private void SetStatus(ServiceControllerStatus status)
        {
            if (Status != status)
                File.WriteAllText(StatusFile, status.ToString());
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus)
        {
            WaitForStatus(desiredStatus, TimeSpan.MaxValue);
        }

        public void WaitForStatus(ServiceControllerStatus desiredStatus, TimeSpan timeout)
        {
            var watch = Stopwatch.StartNew();
            while (Status != desiredStatus)
            {
                if (watch.Elapsed > timeout)
                    throw new TimeoutException("Service " + ServiceName + " did not reach " + desiredStatus + " in time.");
                Thread.Sleep(10);
            }
        }
    }

    /// <summary>
    /// Removes its service from the stand-in service manager on uninstall.
    /// </summary>
    public class ServiceInstaller : System.Configuration.Install.Installer
    {
        public string ServiceName { get; set; }

        public override void Uninstall(IDictionary savedState)
        {
            File.Delete(Path.Combine(ServiceController.Folder, ServiceName));
        }
    }
}
