namespace LanviTia.SolviNia.Data.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed partial class ReloadUpdate : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(ReloadUpdate));
        
        string IMigrationMetadata.Id
        {
            get { return "201509041119550_ReloadUpdate"; }
        }
        
        string IMigrationMetadata.Source
        {
            get { return null; }
        }
        
        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }
        
        public override void Down()
        {
            DropForeignKey("dbo.UnloadTransShipVehicles", "UnloadID", "dbo.Unloads");
            DropForeignKey("dbo.Cips", "TourRequestID", "dbo.TourRequests");
            DropForeignKey("dbo.Vendors", "TourRequestID", "dbo.TourRequests");
            DropForeignKey("dbo.Unloads", "VesselID", "dbo.Vessels");
            DropForeignKey("dbo.Unloads", "TourRequestID", "dbo.TourRequests");
            DropForeignKey("dbo.Unloads", "HaulierID", "dbo.Hauliers");
            DropForeignKey("dbo.Unloads", "CustomerID", "dbo.Customers");
            DropForeignKey("dbo.Routes", "TourRequestID", "dbo.TourRequests");
            DropForeignKey("dbo.SolviNiaCSVs", "TourRequestID", "dbo.TourRequests");
            DropForeignKey("dbo.Errors", "TourRequestID", "dbo.TourRequests");
            DropForeignKey("dbo.Drivers", "TourRequestID", "dbo.TourRequests");
            DropForeignKey("dbo.TourRequests", "DepotID", "dbo.Depots");
            DropIndex("dbo.UnloadTransShipVehicles", new[] { "UnloadID" });
            DropIndex("dbo.Vendors", new[] { "TourRequestID" });
            DropIndex("dbo.Unloads", new[] { "CustomerID" });
            DropIndex("dbo.Unloads", new[] { "HaulierID" });
            DropIndex("dbo.Unloads", new[] { "VesselID" });
            DropIndex("dbo.Unloads", new[] { "TourRequestID" });
            DropIndex("dbo.Routes", new[] { "TourRequestID" });
            DropIndex("dbo.SolviNiaCSVs", new[] { "TourRequestID" });
            DropIndex("dbo.SolviNiaCSVs", "RegNumANDDateTimeIndex");
            DropIndex("dbo.Errors", new[] { "TourRequestID" });
            DropIndex("dbo.Drivers", new[] { "TourRequestID" });
            DropIndex("dbo.TourRequests", new[] { "DepotID" });
            DropIndex("dbo.TourRequests", "CSVFilenameIndex");
            DropIndex("dbo.TourRequests", "ProcessStatusIndex");
            DropIndex("dbo.Cips", new[] { "TourRequestID" });
            AlterColumn("dbo.Vessels", "VesselName", c => c.String());
            AlterColumn("dbo.Trucks", "RegNumber", c => c.String());
            AlterColumn("dbo.ErrorCodes", "ErrorCodeDescription", c => c.String());
            AlterColumn("dbo.Depots", "Email", c => c.String());
            AlterColumn("dbo.Depots", "Name", c => c.String());
            DropColumn("dbo.Vessels", "VesselCapacity");
            DropColumn("dbo.Company", "WorkEmail");
            DropColumn("dbo.Company", "IncludeWorkEmail");
            DropColumn("dbo.Company", "ReloadUpdateAddressVerified");
            DropColumn("dbo.Company", "ReloadUpdatePassword");
            DropColumn("dbo.Company", "ReloadUpdateUsername");
            DropColumn("dbo.Company", "ReloadUpdateAddress");
            DropTable("dbo.UnloadTransShipVehicles");
            DropTable("dbo.OrgReloadInfos");
            DropTable("dbo.Vendors");
            DropTable("dbo.Hauliers");
            DropTable("dbo.Customers");
            DropTable("dbo.Unloads");
            DropTable("dbo.Routes");
            DropTable("dbo.SolviNiaCSVs");
            DropTable("dbo.Errors");
            DropTable("dbo.Drivers");
            DropTable("dbo.TourRequests");
            DropTable("dbo.Cips");
        }
    }
}
