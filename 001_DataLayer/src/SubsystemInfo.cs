using System;

namespace DataLayer
{
    /// <summary>
    /// Specific hardware information about a subsystem.
    /// </summary>
    public class SubsystemInfo
    {
        /// <summary>
        /// The serial number identifies a subsystem in dump requests and log messages.
        /// </summary>
        public String SerialNumber { get; set; }
        public String SystemType { get; set; }
    }
}
