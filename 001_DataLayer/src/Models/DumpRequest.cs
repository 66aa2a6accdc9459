/*
 * Entity Framework row for a dump request, held in the HiTrackDb DumpRequests set.
 */
namespace DataLayer.Models
{
    using System;

    public class DumpRequest
    {
        /// <summary>
        /// Submitted and SerialNumber together form the key in this column order, so one serial
        /// number needs a distinct timestamp per request.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key, System.ComponentModel.DataAnnotations.Schema.Column(Order = 1)]
        public DateTime Submitted { get; set; }
        [System.ComponentModel.DataAnnotations.Key, System.ComponentModel.DataAnnotations.Schema.Column(Order = 2)]
        public string SerialNumber { get; set; }
        public byte DumpType { get; set; }
        public short? Pdev { get; set; }
        public string Requester { get; set; }
        public string SR { get; set; }
    }
}
