/*
 * Configures Entity Framework migrations for SolviNiaContext, and schema changes must come from
 * explicit migrations.
 */
using System.Data.Entity.Migrations;
using LanviTia.SolviNia.Data.DataAccess;

namespace LanviTia.SolviNia.Data.Migrations
{
    internal sealed class Configuration : DbMigrationsConfiguration<SolviNiaContext>
    {
        public Configuration()
        {
            // Model changes without an explicitly added migration are not applied automatically.
            AutomaticMigrationsEnabled = false;
        }

        protected override void Seed(SolviNiaContext context)
        {
        }
    }
}
