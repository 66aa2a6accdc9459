using System;
using System.Linq;
using System.Data.Entity;
using System.Data.Entity.Migrations;
using DataLayer.Models;
using DataLayer.Enums;
using DataLayer.Migrations;

namespace DataLayer
{
    /// <summary>
    /// Initializes the HiTrackDB database with default values if empty.
    /// </summary>
    public static class DbInitializer
    {
        /// <summary>
        /// Seeds the specified database only once.
        /// </summary>
        public static void Seed( HiTrackDb context )
        {
            try
            {
                // Migrations run Seed at every start; a database that holds a configuration is
                // already seeded, and its rows and AccessID stay as they are.
                if (context.Configs.Any())
                    return;
                context.Globals.AddOrUpdate(r => r.Id, new Global[]
                {
                    new Global { Id = 1, Version = 199, UiCommand = (byte)Enums.Request.Idle, LastConnectRequest = 0 }
                });

                // The AccessID is drawn once, with RandomString(8).
                context.Configs.AddOrUpdate(r => r.Id, new HiTrackConfig[]
                {
                    new HiTrackConfig { LastUpdateBy="Installer", LastUpdated=DateTime.Now, LogDaysToKeep=30, SessionTimeout=120,
                        BannerText=string.Empty, AuthenticationType=AuthenticationType.Local.ToString(), LdapEncryption=0,
                        EnableBatchRequests=false, AccessID=M02BatchRequests.RandomString(8)
                    }
                });
                context.LogMessages.AddOrUpdate(r => r.Id, new LogMessage[]
                {
                    new LogMessage { TimeStamp=DateTime.Now, Severity=(byte)Severity.Information, Message="Database seeded." }
                });
                context.SiteMgrSettings.AddOrUpdate(r => r.Id, new SiteMgrSettings[]
                {
                    new SiteMgrSettings { LastUpdateBy = "Installer", LastUpdated = DateTime.Now, EnableDumpPolling = true, EnableMicrocodePolling = true }
                });
            }
            catch (System.Data.Entity.Validation.DbEntityValidationException e)
            {
                // Validation errors are walked but not recorded, so a failed seed leaves no trace
                // here.
                foreach (var eve in e.EntityValidationErrors)
                {
                    foreach (var ve in eve.ValidationErrors)
                    {
                    }
                }
            }
        }
    }
}
