/*
 * Chooses the database setup from CustomConnectionFactory.ServerName: "Cloud" selects MySQL
 * migrations, the MySQL provider and an empty default schema, and any other value selects SQL
 * Server. The static constructor runs once, before the first context is built, so ServerName must
 * already be set by then. The attribute makes Entity Framework load SolviNiaDbConfiguration, which
 * registers the provider and CustomConnectionFactory for connections. SolviNiaContextBase keeps
 * one shared context that is created the first time that class is used.
 */
using System.Data.Entity;
using LanviTia.SolviNia.Business.Model;
using LanviTia.Generic.Business.Model;
using System.Data.SqlClient;
using System.Data.Sql;
using LanviTia.Generic.Data.DataAccess;

namespace LanviTia.SolviNia.Data.DataAccess
{
    [DbConfigurationTypeAttribute(typeof(SolviNiaDbConfiguration))]
    public class SolviNiaContext : DbContext
    {
        static SolviNiaContext()
        {
            // This seed-data initializer is set first, but both branches below call SetInitializer
            // again, and the later call replaces it, so a migrate-to-latest initializer is the one
            // in effect.
            Database.SetInitializer<SolviNiaContext>(new CreateSolviNiaWithSeedData());
            if (CustomConnectionFactory.ServerName == "Cloud")
            {
                Database.SetInitializer<SolviNiaContext>(new MigrateDatabaseToLatestVersion<SolviNiaContext, LanviTia.SolviNia.Data.MigrationsMySQL.ConfigurationMySQL>());
            }
            else
            {
                Database.SetInitializer<SolviNiaContext>(new MigrateDatabaseToLatestVersion<SolviNiaContext, LanviTia.SolviNia.Data.Migrations.Configuration>());
            }
        }

        public DbSet<Company> Company { get; set; }

        public DbSet<SolviNiaCSV> SolviNiaCSVs { get; set; }

        public DbSet<Depot> Depots { get; set; }

        public DbSet<TourRequest> TourRequests { get; set; }

        public DbSet<ErrorCode> ErrorCodes { get; set; }

        public DbSet<Cip> Cips { get; set; }

        public DbSet<Driver> Drivers { get; set; }

        public DbSet<Error> Errors { get; set; }

        public DbSet<Unload> Unloads { get; set; }

        public DbSet<User> Users { get; set; }

        public DbSet<Vessel> Vessels { get; set; }

        public DbSet<Truck> Trucks { get; set; }

        public DbSet<OrgReloadInfo> OrgReloadInfos { get; set; }

        public DbSet<UnloadTransShipVehicle> UnloadTransShipVehicles { get; set; }

        public DbSet<Customer> Customers { get; set; }

        public DbSet<Haulier> Hauliers { get; set; }


        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            if (CustomConnectionFactory.ServerName == "Cloud")
            {
                // Only the cloud model clears the default schema; the SQL Server model keeps
                // Entity Framework's default.
                modelBuilder.HasDefaultSchema(string.Empty);
            }

        }
    }

    /// <summary>
    /// Read by Entity Framework through the DbConfigurationType attribute on SolviNiaContext, so it
    /// also depends on ServerName being set first.
    /// </summary>
    public class SolviNiaDbConfiguration : DbConfiguration
    {
        public SolviNiaDbConfiguration()
        {
            if (CustomConnectionFactory.ServerName == "Cloud")
            {
                // The MySQL execution strategy and dependency resolver are registered under the
                // MySQL provider's invariant name; the other branch registers only the SQL Server
                // provider services.
                SetExecutionStrategy(global::MySql.Data.EntityFramework.MySqlProviderInvariantName.ProviderName, () => new global::MySql.Data.EntityFramework.MySqlExecutionStrategy());
                AddDependencyResolver((new global::MySql.Data.EntityFramework.MySqlDependencyResolver()));
            }
            else
            {
                SetProviderServices("System.Data.SqlClient", System.Data.Entity.SqlServer.SqlProviderServices.Instance);
            }
            // Both providers get their connections from the same custom factory.
            SetDefaultConnectionFactory(new CustomConnectionFactory());
        }
    }


    public class SolviNiaContextBase
    {
        /// <summary>
        /// Built no later than the first use of this class, and shared by every caller of
        /// SolviNiaBaseContext; building it runs the static constructor above, so ServerName must
        /// be set first.
        /// </summary>
        private static SolviNiaContext _context = new SolviNiaContext();
        public static bool EntityFrameWork { get; set; }
        public static SolviNiaContext SolviNiaBaseContext
        {
            get
            {
                return _context;
            }
        }
    }
}
