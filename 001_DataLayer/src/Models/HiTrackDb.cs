namespace DataLayer.Models
{
    using System;
    using System.Data.Entity;
    using System.Linq;

    /// <summary>
    /// Entity Framework context for the monitoring database; each instance tracks its own changes
    /// until SaveChanges.
    /// </summary>
    public class HiTrackDb : DbContext
    {
        public HiTrackDb() : base("name=HiTrackDbEntities")
        {
            // Set in the default constructor only, so the test constructor below never migrates
            // the target database.
            Database.SetInitializer(new System.Data.Entity.MigrateDatabaseToLatestVersion<HiTrackDb, Migrations.Configuration>());
        }

        /// <summary>
        /// Allows testing; accepts a custom connection string to use instead of the default.
        /// </summary>
        /// <param name="connstr">Connection string for another database</param>
        public HiTrackDb(string connstr) : base(connstr)
        {
        }


        public DbSet<UserProfile> UserProfiles { get; set; }
        public DbSet<DumpRequest> DumpRequests { get; set; }
        public DbSet<MicrocodeRequest> MicrocodeRequests { get; set; }
        public DbSet<CurrentMicrocodeRequest> CurrentMicrocodeRequests { get; set; }
        public DbSet<QueuedMicrocodeRequest> QueuedMicrocodeRequests { get; set; }
        public DbSet<MicrocodeCancellationRequest> MicrocodeCancellationRequests { get; set; }
        public DbSet<Global> Globals { get; set; }      // a single row of some common settings that need to be shared between the server and UI
        public DbSet<HiTrackConfig> Configs { get; set; }    // Hitrack system configuration
        public DbSet<LogMessage> LogMessages { get; set; }

        public DbSet<LogCriteria> LogCriterias { get; set; }

        public DbSet<SiteMgrSettings> SiteMgrSettings { get; set; }

        /// <summary>
        /// Assumes a Globals row with key 1 exists; Find returns null otherwise and the increment
        /// throws.
        /// </summary>
        public void ClearLastUiCommand()
        {
            var global = this.Globals.Find(1);
            // Bumping Version lets readers of the shared row notice that it changed.
            global.Version++;
            global.UiCommand = (byte)Enums.Request.Idle;
            this.SaveChanges();
        }
        
        /// <summary>
        /// Returns the current (most recent) HiTrack configuration stored in the database.
        /// </summary>
        /// <returns>The most current HiTrackConfig object.</returns>
        public HiTrackConfig GetCurrentConfig()
        {
            // Highest Id is treated as the newest row; First throws InvalidOperationException if
            // no configuration exists.
            return this.Configs.OrderByDescending(x => x.Id).First();
        }

        public SiteMgrSettings GetCurrentSiteMgrSettings()
        {
            // Same rule as GetCurrentConfig: newest row by Id, and an empty table throws.
            return SiteMgrSettings.OrderByDescending(x => x.Id).First();
        }

        /// <summary>
        /// This override exists because EF makes exception messages so small that they are basically useless.
        /// More information can be obtained from the exception here and passed into the new exception
        /// being thrown, which will contain a more helpful message and hopefully be logged somewhere
        /// more useful than the DbEntityValidation exception details.
        /// </summary>
        /// <returns>Number of state entries</returns>
        public override int SaveChanges()
        {
            try
            {
                // Only validation failures are rewrapped; update and concurrency exceptions pass
                // through unchanged.
                return base.SaveChanges();
            }
            catch (System.Data.Entity.Validation.DbEntityValidationException e)
            {
                // Retrieve the error messages as a list of strings.
                var sb = new System.Text.StringBuilder();

                foreach (var failure in e.EntityValidationErrors)
                {
                    // Example message: "DataLayer.Models.HiTrackConfig failed validation" followed
                    // by "- BannerColor : ..." for each failing property.
                    sb.AppendFormat("{0} failed validation\n", failure.Entry.Entity.GetType());
                    foreach (var error in failure.ValidationErrors)
                    {
                        sb.AppendFormat("- {0} : {1}", error.PropertyName, error.ErrorMessage);
                        sb.AppendLine();
                    }
                }

                // Throw a new DbEntityValidationException with the improved exception message.
                throw new System.Data.Entity.Validation.DbEntityValidationException(
                    $"Entity Validation Failed - errors follow:\n{sb}", e);
            }
        }
    }
}
