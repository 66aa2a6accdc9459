/*
 * Entity Framework row of saved log view settings keyed by User, so each user has at most one: a
 * date range, severity toggles and scrolling.
 */
using System;

namespace DataLayer.Models
{
    public class LogCriteria
    {
        /// <summary>
        /// Validation caps the key at 56 characters.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key]
        [System.ComponentModel.DataAnnotations.StringLength(56)]
        public string User { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool ShowSevere { get; set; }
        public bool ShowWarning { get; set; }
        public bool ShowInformation { get; set; }
        public bool ScrollToBottom { get; set; }
        public DateTime LastAccess { get; set; }
    }
}
