namespace LanviTia.SolviNia.Data.MigrationsMySQL
{
    using System;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    public sealed partial class ReloadUpdate : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ReloadUpdate));

        string IMigrationMetadata.Id
        {
            // This must match the migration's row in the history table, or the tooling treats this
            // step as not applied.
            get { return "201509041127495_ReloadUpdate"; }
        }

        string IMigrationMetadata.Source
        {
            // Null means no source model snapshot is supplied.
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            // Reads the stored model snapshot from this class's resources.
            get { return Resources.GetString("Target"); }
        }

        public override void Down()
        {
            // Every foreign key is dropped before any index or table, because MySQL refuses to
            // drop an index that backs a foreign key or a table that another table still
            // references.
            DropForeignKey("UnloadTransShipVehicles", "UnloadID", "Unloads");
            DropForeignKey("Cips", "TourRequestID", "TourRequests");
            DropForeignKey("Vendors", "TourRequestID", "TourRequests");
            DropForeignKey("Unloads", "VesselID", "Vessels");
            DropForeignKey("Unloads", "TourRequestID", "TourRequests");
            DropForeignKey("Unloads", "HaulierID", "Hauliers");
            DropForeignKey("Unloads", "CustomerID", "Customers");
            DropForeignKey("Routes", "TourRequestID", "TourRequests");
            DropForeignKey("SolviNiaCSVs", "TourRequestID", "TourRequests");
            DropForeignKey("Errors", "TourRequestID", "TourRequests");
            DropForeignKey("Drivers", "TourRequestID", "TourRequests");
            DropForeignKey("TourRequests", "DepotID", "Depots");
            // Named indexes are dropped by name and the others by their column list.
            DropIndex("UnloadTransShipVehicles", new[] { "UnloadID" });
            DropIndex("Vendors", new[] { "TourRequestID" });
            DropIndex("Unloads", new[] { "CustomerID" });
            DropIndex("Unloads", new[] { "HaulierID" });
            DropIndex("Unloads", new[] { "VesselID" });
            DropIndex("Unloads", new[] { "TourRequestID" });
            DropIndex("Routes", new[] { "TourRequestID" });
            DropIndex("SolviNiaCSVs", new[] { "TourRequestID" });
            DropIndex("SolviNiaCSVs", "RegNumANDDateTimeIndex");
            DropIndex("Errors", new[] { "TourRequestID" });
            DropIndex("Drivers", new[] { "TourRequestID" });
            DropIndex("TourRequests", new[] { "DepotID" });
            DropIndex("TourRequests", "CSVFilenameIndex");
            DropIndex("TourRequests", "ProcessStatusIndex");
            DropIndex("Cips", new[] { "TourRequestID" });
            // Restoring NOT NULL fails if any existing row holds a null in these columns.
            AlterColumn("Vessels", "VesselName", c => c.String(nullable: false));
            AlterColumn("Trucks", "RegNumber", c => c.String(nullable: false));
            AlterColumn("ErrorCodes", "ErrorCodeDescription", c => c.String(nullable: false));
            AlterColumn("Depots", "Email", c => c.String(nullable: false));
            AlterColumn("Depots", "Name", c => c.String(nullable: false));
            DropColumn("Vessels", "VesselCapacity");
            DropColumn("Company", "WorkEmail");
            DropColumn("Company", "IncludeWorkEmail");
            DropColumn("Company", "ReloadUpdateAddressVerified");
            DropColumn("Company", "ReloadUpdatePassword");
            DropColumn("Company", "ReloadUpdateUsername");
            DropColumn("Company", "ReloadUpdateAddress");
            // Child tables go before their parents, so UnloadTransShipVehicles goes before Unloads
            // and TourRequests goes near the end.
            DropTable("UnloadTransShipVehicles");
            DropTable("OrgReloadInfos");
            DropTable("Vendors");
            DropTable("Hauliers");
            DropTable("Customers");
            DropTable("Unloads");
            DropTable("Routes");
            DropTable("SolviNiaCSVs");
            DropTable("Errors");
            DropTable("Drivers");
            DropTable("TourRequests");
            DropTable("Cips");
        }
    }
}
