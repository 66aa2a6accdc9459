using System;
using System.ServiceProcess;
using Microsoft.Win32;

namespace HiTrack {
	/// <summary>
	/// Restarts, stops, enables or disables a Windows service; each wait ends with an exception when
	/// the service does not reach its status within the timeout.
	/// </summary>
	public static class RestartService {
		// The service manager keeps each service's start type here, value Start.
		private const string ServicesKey = @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\";
		private const int Automatic = 2;
		private const int Disabled = 4;

		public static void Restart(string serviceName, int timeoutMilliseconds) {
			ServiceController service = new ServiceController(serviceName);
			int started = Environment.TickCount;
			Stop(service, timeoutMilliseconds);
			// The start gets what is left of the timeout.
			Start(service, timeoutMilliseconds - (Environment.TickCount - started));
		}

		public static void Stop(string serviceName, int timeoutMilliseconds) {
			Stop(new ServiceController(serviceName), timeoutMilliseconds);
		}

		public static void Disable(string serviceName, int timeoutMilliseconds) {
			Stop(serviceName, timeoutMilliseconds);
			Registry.SetValue(ServicesKey + serviceName, "Start", Disabled, RegistryValueKind.DWord);
		}

		public static void Enable(string serviceName, int timeoutMilliseconds) {
			Registry.SetValue(ServicesKey + serviceName, "Start", Automatic, RegistryValueKind.DWord);
			Start(new ServiceController(serviceName), timeoutMilliseconds);
		}

		private static void Stop(ServiceController service, int timeoutMilliseconds) {
			if (service.Status != ServiceControllerStatus.Stopped)
				service.Stop();
			service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromMilliseconds(Math.Max(timeoutMilliseconds, 0)));
		}

		private static void Start(ServiceController service, int timeoutMilliseconds) {
			if (service.Status != ServiceControllerStatus.Running)
				service.Start();
			service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromMilliseconds(Math.Max(timeoutMilliseconds, 0)));
		}
	}
}
