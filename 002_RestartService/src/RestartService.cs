/*
 * Parses a service name, optional timeout and optional action from the command line and dispatches
 * to the matching HiTrack.RestartService call.
 */
using System;

namespace RestartService {
	public class RestartService {
		public RestartService() {
		}

		////////////////////////////////////////////////////////

		[STAThread]
		static void Main(string[] args) {
			if (args.Length < 1)
				return;
			string serviceName = args[0];
			int timeoutMilliseconds = 5;
			// A missing or non-numeric second argument throws and is swallowed, leaving the
			// timeout at 5.
			try {
				timeoutMilliseconds = Int32.Parse(args[1]);
			} catch(Exception) {
			}
			// One argument, or more than three, ends without any call.
			if (args.Length == 3) {
				if (args[2].ToLower() == "disable") {
					HiTrack.RestartService.Disable(serviceName, timeoutMilliseconds);
				} else if (args[2].ToLower() == "enable") {
					HiTrack.RestartService.Enable(serviceName, timeoutMilliseconds);
				} else {
					// Any other action leaves the service stopped.
					HiTrack.RestartService.Stop(serviceName, timeoutMilliseconds);
				}
			} else if (args.Length == 2) {
				// Restart
				HiTrack.RestartService.Restart(serviceName, timeoutMilliseconds);
			}
		}
	}
}
