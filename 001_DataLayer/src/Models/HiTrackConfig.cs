/*
 * Entity Framework row of system configuration, held in the HiTrackDb Configs set, whose
 * GetCurrentConfig returns the row with the highest Id, so each added row becomes the current
 * configuration.
 */
using System;

namespace DataLayer.Models
{
    public class HiTrackConfig
    {
        /// <summary>
        /// Database identity with a private setter, so Id is assigned on insert and gives the
        /// ordering GetCurrentConfig relies on.
        /// </summary>
        [System.ComponentModel.DataAnnotations.Key, System.ComponentModel.DataAnnotations.Schema.DatabaseGenerated(System.ComponentModel.DataAnnotations.Schema.DatabaseGeneratedOption.Identity)]
        public int Id { get; private set; }

        public DateTime LastUpdated { get; set; }

        /// <summary>
        /// StringLength limits are checked on SaveChanges; an over-long value raises
        /// DbEntityValidationException, which HiTrackDb.SaveChanges rethrows listing each failing
        /// property.
        /// </summary>
        [System.ComponentModel.DataAnnotations.StringLength(25)]
        public string LastUpdateBy { get; set; }

        public int LogDaysToKeep { get; set; }

        public int SessionTimeout { get; set; }    // in minutes

        [System.ComponentModel.DataAnnotations.StringLength(1000)]
        public string BannerText { get; set; }

        /// <summary>
        /// Six characters holds a hex color such as FF0000 without a leading #.
        /// </summary>
        [System.ComponentModel.DataAnnotations.StringLength(6)]
        public string BannerColor { get; set; }     // HTML color code

        [System.ComponentModel.DataAnnotations.StringLength(100)]
        public string AuthenticationType { get; set; }

        [System.ComponentModel.DataAnnotations.StringLength(100)]
        public string LdapServerAddress { get; set; }

        [System.ComponentModel.DataAnnotations.StringLength(100)]
        public string LdapFqdn { get; set; }    // fully qualified domain name (.com, .org, etc.)

        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string LdapDomain { get; set; }

        public byte LdapEncryption { get; set; }

        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string LdapAdminGroupName { get; set; }

        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string LdapUserGroupName { get; set; }

        [System.ComponentModel.DataAnnotations.StringLength(50)]
        public string LdapViewerGroupName { get; set; }

        public bool EnableBatchRequests { get; set; }

        [System.ComponentModel.DataAnnotations.StringLength(20)]
        public string AccessID { get; set; }
    }
}
