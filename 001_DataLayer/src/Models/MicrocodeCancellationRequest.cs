namespace DataLayer.Models
{
    /// <summary>
    /// A cancellation is matched to its request by RequestID alone, the only key column.
    /// </summary>
    public class MicrocodeCancellationRequest
    {
        [System.ComponentModel.DataAnnotations.Key, System.ComponentModel.DataAnnotations.Schema.Column(Order = 1)]
        public string RequestID { get; set; }
        public string PollingServer { get; set; }    // name of the k-node that submitted the request
    }
}
