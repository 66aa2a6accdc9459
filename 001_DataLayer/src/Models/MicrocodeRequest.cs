namespace DataLayer.Models
{
    using System;

    /// <summary>
    /// Keyed on Submitted plus SerialNumber, so one serial number may have many requests as long as
    /// their submit times differ.
    /// </summary>
    public class MicrocodeRequest
    {
        [System.ComponentModel.DataAnnotations.Key, System.ComponentModel.DataAnnotations.Schema.Column(Order = 1)]
        public DateTime Submitted { get; set; }
        [System.ComponentModel.DataAnnotations.Key, System.ComponentModel.DataAnnotations.Schema.Column(Order = 2)]
        public string SerialNumber { get; set; }
        public string MediaPath { get; set; }
        public string Requester { get; set; }
        public string SR { get; set; }
        public DateTime StartTime { get; set; }    // when to start executing the request
        /// <summary>
        /// Null means the request has no cancellation deadline.
        /// </summary>
        public DateTime? EndTime { get; set; }     // point at which it should be cancelled if it has not completed already
        public string RequestID { get; set; }      // will be a GUID set by HiTrack
        public string PollingServer { get; set; }    // name of the k-node that submitted the request
        public string Version { get; set; }        // microcode version for this request

        /// <summary>
        /// Converts this request to a QueuedMicrocodeRequest.
        /// </summary>
        public QueuedMicrocodeRequest ToQueuedMicrocodeRequest()
        {
            // Submitted is carried into Recieved so the queued row keeps the same composite key
            // values as this request.
            var queued = new QueuedMicrocodeRequest
            {
                Recieved = Submitted,
                SerialNumber = SerialNumber,
                MediaPath = MediaPath,
                Requester = Requester,
                SR = SR,
                StartTime = StartTime,
                EndTime = EndTime,
                RequestID = RequestID,
                PollingServer = PollingServer,
                Version = Version
            };

            return queued;
        }
    }
}
