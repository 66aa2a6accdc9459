using System.Data.Entity.Migrations;
using DataLayer.Models;

namespace DataLayer.Migrations
{
    /// <summary>
    /// Migrations for HiTrackDb: the schema follows the model, and DbInitializer seeds it.
    /// </summary>
    public sealed class Configuration : DbMigrationsConfiguration<HiTrackDb>
    {
        public Configuration()
        {
            AutomaticMigrationsEnabled = true;
        }

        protected override void Seed(HiTrackDb context)
        {
            DbInitializer.Seed(context);
        }
    }
}
