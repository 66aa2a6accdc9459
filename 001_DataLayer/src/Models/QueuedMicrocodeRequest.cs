using System;

namespace DataLayer.Models
{
    /// <summary>
    /// Copy of a MicrocodeRequest waiting to run, with the same composite key of receive time plus
    /// serial number.
    /// </summary>
    public class QueuedMicrocodeRequest
    {
        [System.ComponentModel.DataAnnotations.Key, System.ComponentModel.DataAnnotations.Schema.Column(Order = 1)]
        public DateTime Recieved { get; set; }
        [System.ComponentModel.DataAnnotations.Key, System.ComponentModel.DataAnnotations.Schema.Column(Order = 2)]
        public string SerialNumber { get; set; }
        public string MediaPath { get; set; }
        public string Requester { get; set; }
        public string SR { get; set; }
        public DateTime StartTime { get; set; }    // when to start executing the request
        public DateTime? EndTime { get; set; }     // point at which it should be cancelled if it has not completed already
        public string RequestID { get; set; }      // will be a GUID set by HiTrack
        /// <summary>
        /// The PollingServer value decides which server picks up the request, letting several
        /// polling servers share the queue table.
        /// </summary>
        public string PollingServer { get; set; }    // name of the k-node that will be checking status of this request - simulated queue to allow multiple database/polling servers
        public string Version { get; set; }        // microcode version for this request

        /// <summary>
        /// Converts a row from the QueuedMicrocodeRequests table to a row in the CurrentMicrocodeRequests table.
        /// </summary>
        public CurrentMicrocodeRequest ToCurrentMicrocodeRequest(bool canCancel)
        {
            // Every field is copied unchanged and only Cancellable is added, so the current row
            // keeps the key and RequestID of the queued one and a cancellation by RequestID can
            // still find it.
            var current = new CurrentMicrocodeRequest
            {
                Recieved = this.Recieved,
                SerialNumber = this.SerialNumber,
                MediaPath = this.MediaPath,
                Requester = this.Requester,
                SR = this.SR,
                StartTime = this.StartTime,
                EndTime = this.EndTime,
                RequestID = this.RequestID,
                PollingServer = this.PollingServer,
                Version = this.Version,
                Cancellable = canCancel
            };

            return current;
        }
    }
}
