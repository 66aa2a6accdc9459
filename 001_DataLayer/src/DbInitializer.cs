using System;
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
                // AddOrUpdate matches on Id, so running Seed again updates the row with Id 1
                // instead of adding a second one.
                context.Globals.AddOrUpdate(r => r.Id, new Global[]
                {
                    new Global { Id = 1, Version = 199, UiCommand = (byte)Enums.Request.Idle, LastConnectRequest = 0 }
                });

                // The new config carries no Id, so the match on Id depends on the default key
                // value; AccessID is drawn fresh with RandomString(8) each time Seed runs.
                context.Configs.AddOrUpdate(r => r.Id, new HiTrackConfig[]
                {
                    new HiTrackConfig { LastUpdateBy="Installer", LastUpdated=DateTime.Now, LogDaysToKeep=30, SessionTimeout=120,
                        BannerText=string.Empty, AuthenticationType=AuthenticationType.Local.ToString(), LdapEncryption=0,
                        EnableBatchRequests=false, AccessID=M02BatchRequests.RandomString(8)
                    }
                });
                // The log row also gets its Id only by default, so a later seed may write another
                // "Database seeded." entry or overwrite the first one.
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
