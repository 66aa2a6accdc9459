using System;

namespace DataLayer
{
    /// <summary>
    /// The configuration object.
    /// </summary>
    public static class Config
    {
        /// <summary>
        /// Gets the current configuration from the database.
        /// </summary>
        /// <returns>The current configuration.</returns>
        public static Models.HiTrackConfig Current
        {
            // Each read opens a new HiTrackDb, disposed after the query, so callers see the latest
            // stored settings rather than a cached copy.
            get
            {
                using (Models.HiTrackDb mgr = new Models.HiTrackDb())
                    return mgr.GetCurrentConfig();
            }
        }

        /// <summary>
        /// Gets the current authentication type.
        /// </summary>
        public static Enums.AuthenticationType CurrentAuth {
            // Enum.Parse throws when the stored text names no AuthenticationType member; the
            // seeded value is AuthenticationType.Local.ToString().
            get { return (Enums.AuthenticationType)Enum.Parse(typeof(Enums.AuthenticationType), Current.AuthenticationType); }
        }
    }
}
