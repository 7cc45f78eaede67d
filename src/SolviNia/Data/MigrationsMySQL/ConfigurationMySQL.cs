/*
 * MySQL migrations setup for SolviNiaContext. Automatic migrations are off, so the schema changes
 * only through explicit migration classes, and new ones are scaffolded into the MigrationsMySQL
 * folder. The MySQL SQL generator, history-table context and code generator are registered for the
 * MySQL provider. Seed is empty, so updating adds no rows.
 */
using System.Data.Common;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.History;
using System.Data.Entity.Migrations.Sql;
using MySql.Data.EntityFramework;
using LanviTia.SolviNia.Data.DataAccess;

namespace LanviTia.SolviNia.Data.MigrationsMySQL
{
    internal sealed class ConfigurationMySQL : DbMigrationsConfiguration<SolviNiaContext>
    {
        public ConfigurationMySQL()
        {
            AutomaticMigrationsEnabled = false;
            MigrationsDirectory = "MigrationsMySQL";
            SetSqlGenerator(MySqlProviderInvariantName.ProviderName, new MySqlMigrationSqlGenerator());
            SetHistoryContextFactory(MySqlProviderInvariantName.ProviderName, (conn, schema) => new MySqlHistoryContext(conn, schema));
            CodeGenerator = new MySqlMigrationCodeGenerator();
        }

        protected override void Seed(SolviNiaContext context)
        {         
        }
    }
}
