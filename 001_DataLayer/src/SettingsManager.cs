using DataLayer.Models;
using System;
using System.Linq;

namespace DataLayer
{
    /// <summary>
    /// Static helpers for reading and changing the Site Manager polling settings; failures are
    /// written to LogMessages instead of being thrown to the caller.
    /// </summary>
    public static class SettingsManager
    {
        /// <summary>
        /// Returns the current Site Manager settings, logging any exception raised while reading them.
        /// </summary>
        /// <returns>The settings, or null if they could not be read</returns>
        public static SiteMgrSettings GetSettings()
        {
            try
            {
                using (var db = new HiTrackDb())
                {
                    // Takes whichever row the query returns first, with no ordering; null when the
                    // table is empty, which callers cannot tell apart from a read failure.
                    return db.SiteMgrSettings.FirstOrDefault();
                }
            }
            catch (Exception ex)
            {
                // don't call Log(ex) here because it will also call GetSettings potentially causing a loop if the exception did not originate with the database
                // If the database itself is unreachable this log fails too; null is still returned.
                try
                {
                    using (var db = new HiTrackDb())
                    {
                        // Writes straight to the log table rather than through the usual logging path, so
                        // a logging path that reads settings cannot recurse back into this method.
                        db.LogMessages.Add(new LogMessage{TimeStamp=DateTime.Now, Severity=(byte)Enums.Severity.Warning,User="HRO SPA",Message=$"Service Processor Agent failed to read Site Manager settings: {ex.Message}"});
                        db.SaveChanges();
                    }
                }
                catch (Exception) { }
                return null;
            }
        }

        /// <summary>
        /// Updates the current Site Mgr Settings.
        /// </summary>
        /// <param name="updatedBy">Username making the update</param>
        /// <param name="dumpPolling">Enable dump polling?</param>        
        /// <param name="microcodePolling">Enable microcode polling?</param>
        public static void UpdateSettings(string updatedBy, bool dumpPolling, bool microcodePolling)
        {
            try
            {
                using (var db = new HiTrackDb())
                {
                    // Uses the row with the highest Id; First throws when the table is empty, which
                    // lands in the catch below and is logged.
                    var settings = db.GetCurrentSiteMgrSettings();

                    settings.EnableDumpPolling = dumpPolling;
                    settings.EnableMicrocodePolling = microcodePolling;
                    settings.LastUpdateBy = updatedBy;
                    // Local time, matching the TimeStamp used for log messages.
                    settings.LastUpdated = DateTime.Now;
                    db.SaveChanges();
                }
            }
            catch (Exception ex)
            {
                using (var db = new HiTrackDb())
                {
                    // A failed update is only logged; the caller gets no signal that the settings were
                    // left unchanged.
                    db.LogMessages.Add(new LogMessage { TimeStamp = DateTime.Now, Severity = (byte)Enums.Severity.Warning, User = "HRO SPA", Message = $"Service Processor Agent failed to set Site Manager settings: {ex.Message}" });
                    db.SaveChanges();
                }
            }
        }
    }
}
