/*
 * Uses the data layer from its own process. It queues two dump requests and prints them as they
 * are read back, then prints the configured authentication and AccessID. Last, it may update the
 * Site Manager settings from its three arguments and prints them as stored.
 */
using System;
using System.Collections.Generic;
using DataLayer;
using DataLayer.Models;

namespace DataLayerExample
{
    /// <summary>
    /// Calls the data layer as a service would: DataLayerExample.exe [user] [dumpPolling] [microcodePolling]
    /// </summary>
    public class Program
    {
        static void Main(string[] args)
        {
            // The newer request is queued first; they come back oldest first.
            DumpManager.AddDumpRequests(new List<DumpRequest>
            {
                new DumpRequest { Submitted = DateTime.Now, SerialNumber = "85011", DumpType = 1, Requester = "example" },
                new DumpRequest { Submitted = DateTime.Now.AddMinutes(-5), SerialNumber = "85022", DumpType = 2, Requester = "example" }
            });
            // Reading also removes the requests from the queue, so a second call straight after
            // returns nothing.
            foreach (var request in DumpManager.GetDumpRequests())
                Console.WriteLine("Dump request: {0} {1} type {2}", request.Submitted, request.SerialNumber, request.DumpType);

            Console.WriteLine("Authentication: {0}", Config.CurrentAuth);
            Console.WriteLine("AccessID: {0}", Config.Current.AccessID);

            // With any other number of arguments the settings are only read; bool.Parse throws on
            // anything but true or false, in any case.
            if (args.Length == 3)
                SettingsManager.UpdateSettings(args[0], bool.Parse(args[1]), bool.Parse(args[2]));
            var settings = SettingsManager.GetSettings();
            Console.WriteLine("Site Manager settings: dump polling {0}, microcode polling {1}, by {2} at {3}",
                settings.EnableDumpPolling, settings.EnableMicrocodePolling, settings.LastUpdateBy, settings.LastUpdated);
        }
    }
}
