using System;

namespace DataLayer.Models
{
    /// <summary>
    /// One entry of the log table; Severity holds an Enums.Severity value.
    /// </summary>
    public class LogMessage
    {
        public int Id { get; set; }
        public DateTime TimeStamp { get; set; }
        public byte Severity { get; set; }
        public string User { get; set; }
        public string Message { get; set; }
    }
}
