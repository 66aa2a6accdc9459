using System;

namespace DataLayer.Models
{
    /// <summary>
    /// A microcode request being run, made from a QueuedMicrocodeRequest and keeping its key.
    /// </summary>
    public class CurrentMicrocodeRequest
    {
        [System.ComponentModel.DataAnnotations.Key, System.ComponentModel.DataAnnotations.Schema.Column(Order = 1)]
        public DateTime Recieved { get; set; }
        [System.ComponentModel.DataAnnotations.Key, System.ComponentModel.DataAnnotations.Schema.Column(Order = 2)]
        public string SerialNumber { get; set; }
        public string MediaPath { get; set; }
        public string Requester { get; set; }
        public string SR { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime? EndTime { get; set; }
        public string RequestID { get; set; }
        public string PollingServer { get; set; }
        public string Version { get; set; }
        public bool Cancellable { get; set; }       // whether the request may still be cancelled
    }
}
