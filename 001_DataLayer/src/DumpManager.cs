using System;
using System.Collections.Generic;
using DataLayer.Models;
using System.Linq;
using System.Diagnostics;

namespace DataLayer
{
    /// <summary>
    /// Handles anything to do with log dumps and its requests.
    /// </summary>
    public static class DumpManager
    {
        #region Database queries

        /// <summary>
        /// Adds a list of dump requests submitted by users.
        /// </summary>
        public static bool AddDumpRequests(List<DumpRequest> requests)
        {
            try
            {
                HiTrackDb mgr = new HiTrackDb();
                // A null or empty list is logged as a warning and returns false before anything is
                // queued.
                if (requests == null || requests.Count == 0)
                {
                    mgr.LogMessages.Add(new LogMessage
                    {
                        TimeStamp = DateTime.Now,
                        Severity = (byte)Enums.Severity.Warning,
                        User = "HRO SPA",
                        Message = "Ignoring request to add pending dump requests due to a paramter error."
                    });
                    mgr.SaveChanges();
                    return false;
                }
                // All requests share one context and are saved by one SaveChanges, so either the
                // whole batch is stored or none of it is.
                foreach (var x in requests)
                    mgr.DumpRequests.Add(x);
                mgr.SaveChanges();
                return true;
            }
            catch (Exception ex)
            {
                // A fresh context is used because the failed one still holds the rejected requests
                // and would try to save them again.
                // A failing database fails this log too; the method still returns false.
                try
                {
                    var mgr = new HiTrackDb();
                    mgr.LogMessages.Add(new LogMessage
                    {
                        TimeStamp = DateTime.Now,
                        Severity = (byte)Enums.Severity.Warning,
                        User = "HRO SPA",
                        Message = string.Format("Failed to add {0} pending dump requests due to {1}: {2}", requests == null ? 0 : requests.Count, ex.GetType(), ex.Message)
                    });
                    mgr.SaveChanges();
                }
                catch (Exception) { }
            }
            // Reached only after the exception was handled.
            return false;
        }

        /// <summary>
        /// Gets a list of dump requests and removes its records from the database.
        /// </summary>
        public static List<DumpRequest> GetDumpRequests()
        {
            // Callers get an empty list when nothing is queued and null when the read or delete
            // failed, so both cases need checking.
            var result = new List<DumpRequest>();
            try
            {
                var mgr = new HiTrackDb();
                // Requests come back oldest first, with ties broken by serial number.
                result.AddRange(mgr.DumpRequests.OrderBy(x => x.Submitted).ThenBy(x => x.SerialNumber).ToList());
                // Only the rows read above are removed; a request added since stays queued.
                foreach (var x in result)
                    mgr.DumpRequests.Remove(x);
                mgr.SaveChanges();
            }
            catch (Exception ex)
            {
                // Like the handler above, a failing log still returns null.
                try
                {
                    var mgr = new HiTrackDb();
                    mgr.LogMessages.Add(new LogMessage
                    {
                        TimeStamp = DateTime.Now,
                        Severity = (byte)Enums.Severity.Warning,
                        User = "HRO SPA",
                        Message = string.Format("Failed to read pending dump requests: {0}", ex.Message)
                    });
                    mgr.SaveChanges();
                }
                catch (Exception) { }
                return null;
            }
            return result;
        }

        /// <summary>
        /// Logs a notification message saying a system generated an AutoDump.
        /// </summary>
        public static void LogDumpReady(string serial)
        {
            try
            {
                var mgr = new HiTrackDb();
                mgr.LogMessages.Add(new LogMessage
                {
                    TimeStamp = DateTime.Now,
                    Severity = (byte)Enums.Severity.Information,
                    User = "HRO SPA",
                    Message = string.Format("The notified subsystem {0} generated an AutoDump for the Site Manager to transfer.", serial)
                });
                mgr.SaveChanges();
            }
            catch (Exception)
            {
                // The event log is the fallback when the database write fails; the source name
                // must be registered, or WriteEntry throws.
                EventLog.WriteEntry("Service Processor Agent", "DataLayer was unable to log a completed AutoDump generation message.", EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Logs that the connection fail limit was hit while waiting for a subsystem to complete a dump request.
        /// </summary>
        public static void LogFailedConnectivity(string serial)
        {
            try
            {
                var mgr = new HiTrackDb();
                mgr.LogMessages.Add(new LogMessage
                {
                    TimeStamp = DateTime.Now,
                    Severity = (byte)Enums.Severity.Warning,
                    User = "HRO SPA",
                    Message = string.Format("Site Manager hit the connection fail limit waiting for system {0} to complete the dump request.", serial)
                });
                mgr.SaveChanges();
            }
            catch (Exception)
            {
                EventLog.WriteEntry("Service Processor Agent", "DataLayer was unable to log a message about a failed attempt to notify a subystem of an AutoDump request.", EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Logs a failed attempt to notify a subsystem that an AutoDump is requested.
        /// </summary>
        public static void LogFailedNotifySystem(string serial, string reason)
        {
            try
            {
                var mgr = new HiTrackDb();
                mgr.LogMessages.Add(new LogMessage
                {
                    TimeStamp = DateTime.Now,
                    Severity = (byte)Enums.Severity.Warning,
                    User = "HRO SPA",
                    Message = string.Format("Site Manager failed to notify system {0} of the dump request. {1}", serial, reason == null ? string.Empty : reason)
                });
                mgr.SaveChanges();
            }
            catch (Exception)
            {
                // This fallback writes under the source "HRO SPA", unlike the sibling methods.
                EventLog.WriteEntry("HRO SPA", "DataLayer was unable to log a message about a failed attempt to notify a subystem of an AutoDump request.", EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Logs a message relating to an invalid serial number.
        /// </summary>
        /// <param name="serial">The invalid serial number.</param>
        public static void LogInvalidSystem(string serial)
        {
            try
            {
                var mgr = new HiTrackDb();
                mgr.LogMessages.Add(new LogMessage
                {
                    TimeStamp = DateTime.Now,
                    Severity = (byte)Enums.Severity.Warning,
                    User = "HRO SPA",
                    Message = string.Format("Site Manager received a dump request for system {0}, which is not listed as a subsystem.", serial)
                });
                mgr.SaveChanges();
            }
            catch (Exception)
            {
                EventLog.WriteEntry("Service Processor Agent", "DataLayer was unable to log a message.", EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Logs a message relating to a notified system.
        /// </summary>
        public static void LogNotifiedSystem(string serial, string dump)
        {
            try
            {
                var mgr = new HiTrackDb();
                mgr.LogMessages.Add(new LogMessage
                {
                    TimeStamp = DateTime.Now,
                    Severity = (byte)Enums.Severity.Information,
                    User = "HRO SPA",
                    Message = string.Format("Site Manager notified {0} to generate the {1} AutoDump.", serial, dump)
                });
                mgr.SaveChanges();
            }
            catch (Exception)
            {
                EventLog.WriteEntry("Service Processor Agent", "DataLayer was unable to log a message.", EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Logs a message relating to a queued subsystem.
        /// </summary>
        public static void LogQueuedSystem(string serial, string dump)
        {
            try
            {
                var mgr = new HiTrackDb();
                mgr.LogMessages.Add(new LogMessage
                {
                    TimeStamp = DateTime.Now,
                    Severity = (byte)Enums.Severity.Information,
                    User = "HRO SPA",
                    Message = string.Format("Site Manager has queued the {1} AutoDump for system {0}.", serial, dump)
                });
                mgr.SaveChanges();
            }
            catch (Exception)
            {
                EventLog.WriteEntry("Service Processor Agent", "DataLayer was unable to log a message for a queued dump request.", EventLogEntryType.Warning);
            }
        }

        /// <summary>
        /// Generic logging into the LogMessage table.
        /// </summary>
        public static void LogToDatabase(string reason)
        {
            // Every message written here is stored with Information severity and the user "HRO
            // SPA".
            try
            {
                var mgr = new HiTrackDb();
                mgr.LogMessages.Add(new LogMessage
                {
                    TimeStamp = DateTime.Now,
                    Severity = (byte)Enums.Severity.Information,
                    User = "HRO SPA",
                    Message = reason
                });
                mgr.SaveChanges();
            }
            catch (Exception)
            {
                // The failed reason is attached to the event log entry, so the text is not lost.
                EventLog.WriteEntry("Service Processor Agent", "DataLayer was unable to log a message:"+reason, EventLogEntryType.Warning);
            }
            
        }

        /// <summary>
        /// Generic logging with an overriden severity and user in the LogMessage table.
        /// </summary>
        public static void LogToDatabaseExpanded(string reason, Enums.Severity severity, string user)
        {
            try
            {
                var mgr = new HiTrackDb();
                mgr.LogMessages.Add(new LogMessage
                {
                    TimeStamp = DateTime.Now,
                    Severity = (byte)severity,
                    User = user,
                    Message = reason
                });
                mgr.SaveChanges();
            }
            catch (Exception)
            {
                // This fallback uses its own event source, which must be registered separately.
                EventLog.WriteEntry("Draviria Remote Ops Service Processor Agent Web Host", "DataLayer was unable to log a "+severity.ToString()+" message from "+user+" :" + reason, EventLogEntryType.Warning);
            }
        }

        #endregion DatabaseDumpQueries
    }
}
