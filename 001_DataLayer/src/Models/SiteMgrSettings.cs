/*
 * Holds the Site Manager's two polling switches, with who last changed them and when, as entity
 * rows keyed by Id.
 */
using System;

namespace DataLayer.Models
{
    /// <summary>
    /// The Site Manager polling settings.
    /// </summary>
    public class SiteMgrSettings
    {
        public int Id { get; set; }
        public DateTime LastUpdated { get; set; }
        public string LastUpdateBy { get; set; }
        public bool EnableDumpPolling { get; set; }
        public bool EnableMicrocodePolling { get; set; }
    }
}
