/*
 * Defines an Entity Framework 6 code-first schema migration for SQL Server. Up creates twelve
 * tables, seven of which hang off dbo.TourRequests through a cascading foreign key. It then adds
 * seven columns to existing tables and puts length limits on five existing string columns. Down
 * undoes this in dependency order: it drops every foreign key and index that Up created, returns
 * the altered columns to unbounded strings, drops the added columns and then drops the twelve
 * tables. The migrator runs Up when the database moves forward past this migration and Down when
 * it is rolled back to an earlier one.
 */
namespace LanviTia.SolviNia.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public sealed partial class ReloadUpdate : DbMigration
    {
        /// <summary>
        /// Builds the new schema in three phases: creating the tables with their keys and indexes,
        /// then adding columns, then narrowing existing columns. Each foreign key created here must
        /// be matched by a DropForeignKey in Down, or rolling back will fail when the referenced
        /// table is dropped.
        /// </summary>
        public override void Up()
        {
            // Each Cip belongs to one tour request. Because cascadeDelete is set, deleting a
            // TourRequests row also deletes its Cips rows. The index on TourRequestID serves both
            // joins by tour request and that cascade. CipNumber is limited to three characters, so
            // a longer value is rejected on insert.
            CreateTable(
                "dbo.Cips",
                c => new
                    {
                        CipID = c.Int(nullable: false, identity: true),
                        IssueDate = c.DateTime(nullable: false),
                        ExpiryDate = c.DateTime(nullable: false),
                        FreightTarif = c.Decimal(nullable: false, precision: 18, scale: 2),
                        StorageTarif = c.Decimal(nullable: false, precision: 18, scale: 2),
                        TruckCategory = c.Int(nullable: false),
                        CipNumber = c.String(maxLength: 3),
                        TourRequestID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.CipID)
                .ForeignKey("dbo.TourRequests", t => t.TourRequestID, cascadeDelete: true)
                .Index(t => t.TourRequestID);
            
            // Central table that most child tables point to. DepotID references dbo.Depots, which
            // Up only alters, so that table must already exist. Deleting a depot cascades to its
            // tour requests and, through them, to their child rows. The unique CSVFilename index
            // lets at most one row carry a given file name. SQL Server also counts NULL as a value
            // there, so only one row may have no file name. ProcessStatus gets a plain, non-unique
            // index.
            CreateTable(
                "dbo.TourRequests",
                c => new
                    {
                        TourRequestID = c.Int(nullable: false, identity: true),
                        RegistrationNumber = c.Short(nullable: false),
                        ContainerNumber = c.String(maxLength: 20),
                        ContainerDimensions = c.String(maxLength: 15),
                        ContainerSize = c.String(maxLength: 3),
                        DocumentNumber = c.String(maxLength: 5),
                        DocumentType = c.String(maxLength: 3),
                        CreatedDate = c.DateTime(nullable: false),
                        CSVFilename = c.String(maxLength: 10),
                        ProcessStatus = c.String(maxLength: 5),
                        DepotID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.TourRequestID)
                .ForeignKey("dbo.Depots", t => t.DepotID, cascadeDelete: true)
                .Index(t => t.ProcessStatus, name: "ProcessStatusIndex")
                .Index(t => t.CSVFilename, unique: true, name: "CSVFilenameIndex")
                .Index(t => t.DepotID);
            
            // Zero or more drivers per tour request, removed together with it by the cascade.
            // Access is a plain integer and Name is capped at 30 characters.
            CreateTable(
                "dbo.Drivers",
                c => new
                    {
                        DriverID = c.Int(nullable: false, identity: true),
                        Access = c.Int(nullable: false),
                        LicenseNumber = c.String(maxLength: 3),
                        Name = c.String(maxLength: 30),
                        RealDateTime = c.DateTime(nullable: false),
                        CaptureDateTime = c.DateTime(nullable: false),
                        TourRequestID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.DriverID)
                .ForeignKey("dbo.TourRequests", t => t.TourRequestID, cascadeDelete: true)
                .Index(t => t.TourRequestID);
            
            // Records validation findings per tour request, located by section and field number.
            // ActualValue is the only unbounded nvarchar(max) column among the tables Up creates,
            // so it can hold the offending input at any length.
            CreateTable(
                "dbo.Errors",
                c => new
                    {
                        ErrorID = c.Int(nullable: false, identity: true),
                        SectionNumber = c.Int(nullable: false),
                        FieldNumber = c.Int(nullable: false),
                        ActualValue = c.String(),
                        TourRequestID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ErrorID)
                .ForeignKey("dbo.TourRequests", t => t.TourRequestID, cascadeDelete: true)
                .Index(t => t.TourRequestID);
            
            // Rows parsed per tour request. The composite unique index rejects a second row with
            // the same RegNumber and RealDateTime. For example, two rows with RegNumber A1 and the
            // same timestamp cannot both be stored, while A1 at two different times can. All money
            // and weight columns are decimal(18,2): up to sixteen digits before the point and two
            // after.
            CreateTable(
                "dbo.SolviNiaCSVs",
                c => new
                    {
                        SolviNiaCSVID = c.Int(nullable: false, identity: true),
                        RegNumber = c.String(maxLength: 10),
                        RealDateTime = c.DateTime(nullable: false),
                        ActionCode = c.Short(nullable: false),
                        VesselNameGDS = c.String(maxLength: 15),
                        VesselNameInsub = c.String(maxLength: 30),
                        VesselNameDraught = c.Short(nullable: false),
                        HSAuthorisationForm = c.String(maxLength: 10),
                        DocumentAuthorisationForm = c.String(maxLength: 10),
                        CNN = c.Decimal(nullable: false, precision: 18, scale: 2),
                        FRTPerDay = c.Decimal(nullable: false, precision: 18, scale: 2),
                        TareWeight = c.Decimal(nullable: false, precision: 18, scale: 2),
                        GrossWeight = c.Decimal(nullable: false, precision: 18, scale: 2),
                        NetWeight = c.Decimal(nullable: false, precision: 18, scale: 2),
                        ContainerStatus = c.Short(nullable: false),
                        ContainerOwnerName = c.String(maxLength: 20),
                        ContainerNumber = c.String(maxLength: 20),
                        ContainerType = c.String(maxLength: 15),
                        NumberOfFreight = c.Int(nullable: false),
                        NumberOfFFreightUsed = c.Int(nullable: false),
                        NumberOfStorage = c.Int(nullable: false),
                        NumberOfStorageUsed = c.Int(nullable: false),
                        FreeTime = c.Decimal(nullable: false, precision: 18, scale: 2),
                        FreightTarif = c.Decimal(nullable: false, precision: 18, scale: 2),
                        StorageTarif = c.Decimal(nullable: false, precision: 18, scale: 2),
                        DateOfIssue = c.Short(nullable: false),
                        PDRRevisionBy = c.Short(nullable: false),
                        AgenticLine = c.Short(nullable: false),
                        QtyPackage = c.Short(nullable: false),
                        NumberOfPackages = c.Short(nullable: false),
                        ContainerOwnerName2 = c.String(maxLength: 20),
                        Origin = c.Int(nullable: false),
                        DocumentCurrency = c.String(maxLength: 20),
                        DocumentCounterValue = c.String(maxLength: 20),
                        DocumentCounterValueExch = c.Decimal(nullable: false, precision: 18, scale: 2),
                        CustomsAuthorizationRef = c.String(maxLength: 20),
                        FreightCharges = c.Decimal(nullable: false, precision: 18, scale: 2),
                        TourRequestID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.SolviNiaCSVID)
                .ForeignKey("dbo.TourRequests", t => t.TourRequestID, cascadeDelete: true)
                .Index(t => new { t.RegNumber, t.RealDateTime }, unique: true, name: "RegNumANDDateTimeIndex")
                .Index(t => t.TourRequestID);
            
            // Route legs per tour request, deleted with it by the cascade. RegDate, RegDepot and
            // SerialNumber are short strings, capped at three, two and three characters.
            CreateTable(
                "dbo.Routes",
                c => new
                    {
                        RouteID = c.Int(nullable: false, identity: true),
                        RouteNumber = c.Int(nullable: false),
                        RealDateTime = c.DateTime(nullable: false),
                        Loading = c.Int(nullable: false),
                        GDSPort = c.String(maxLength: 3),
                        Unloading = c.Int(nullable: false),
                        RegDate = c.String(maxLength: 3),
                        RegDepot = c.String(maxLength: 2),
                        SerialNumber = c.String(maxLength: 3),
                        TourRequestID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.RouteID)
                .ForeignKey("dbo.TourRequests", t => t.TourRequestID, cascadeDelete: true)
                .Index(t => t.TourRequestID);
            
            // Each unload must belong to a tour request and is deleted with it. Vessel, haulier
            // and customer are optional: their columns are nullable and their foreign keys have no
            // cascade. An unload can therefore exist without them, but deleting a vessel, haulier
            // or customer that is still referenced fails instead of removing the unload. Each of
            // the four foreign key columns gets its own index.
            CreateTable(
                "dbo.Unloads",
                c => new
                    {
                        UnloadID = c.Int(nullable: false, identity: true),
                        ContainerStatusCode = c.Int(nullable: false),
                        ArrivalTruckDateTime = c.DateTime(nullable: false),
                        UnloadingDateTime = c.DateTime(nullable: false),
                        DepartureTruckDateTime = c.DateTime(nullable: false),
                        DamageAfterUnload = c.Boolean(nullable: false),
                        ContainerConditionCode = c.Int(nullable: false),
                        HaulierTruckRegistrationNumber = c.String(maxLength: 5),
                        TruckCategory = c.String(maxLength: 5),
                        AdditionalTruckNumber = c.String(maxLength: 5),
                        TruckNumber = c.Int(nullable: false),
                        TruckType = c.String(maxLength: 3),
                        TruckGrossWeight = c.Decimal(nullable: false, precision: 18, scale: 2),
                        TruckTareWeight = c.Decimal(nullable: false, precision: 18, scale: 2),
                        WeightUnit = c.String(maxLength: 1),
                        TolerancePercent = c.Decimal(nullable: false, precision: 18, scale: 2),
                        SealNumber = c.String(maxLength: 2),
                        PackagingTypeCode = c.String(maxLength: 3),
                        NumberOfPackages = c.Short(nullable: false),
                        TransShipment = c.Boolean(nullable: false),
                        LocalRefNumber = c.Int(nullable: false),
                        RealDateTime = c.DateTime(nullable: false),
                        NetWeight = c.Decimal(nullable: false, precision: 18, scale: 2),
                        TourRequestID = c.Int(nullable: false),
                        VesselID = c.Int(),
                        HaulierID = c.Int(),
                        CustomerID = c.Int(),
                    })
                .PrimaryKey(t => t.UnloadID)
                .ForeignKey("dbo.Customers", t => t.CustomerID)
                .ForeignKey("dbo.Hauliers", t => t.HaulierID)
                .ForeignKey("dbo.TourRequests", t => t.TourRequestID, cascadeDelete: true)
                .ForeignKey("dbo.Vessels", t => t.VesselID)
                .Index(t => t.TourRequestID)
                .Index(t => t.VesselID)
                .Index(t => t.HaulierID)
                .Index(t => t.CustomerID);
            
            // Lookup table referenced only by Unloads.CustomerID. Apart from the primary key it
            // has no index, so LocalCode is not enforced as unique.
            CreateTable(
                "dbo.Customers",
                c => new
                    {
                        CustomerID = c.Int(nullable: false, identity: true),
                        LocalCode = c.Short(nullable: false),
                        Name = c.String(maxLength: 120),
                        IsCompany = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.CustomerID);
            
            // Lookup table referenced by Unloads.HaulierID. It has no uniqueness rule on Name, so
            // duplicate names can be stored.
            CreateTable(
                "dbo.Hauliers",
                c => new
                    {
                        HaulierID = c.Int(nullable: false, identity: true),
                        Name = c.String(maxLength: 100),
                        IsCompany = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.HaulierID);
            
            // Registration details per tour request, removed with it by the cascade. QtyPackage
            // and TypePackage are stored as decimal(18,2), not as integers.
            CreateTable(
                "dbo.Vendors",
                c => new
                    {
                        VendorID = c.Int(nullable: false, identity: true),
                        RegistrationTicketNum = c.Int(nullable: false),
                        RealDateTime = c.DateTime(nullable: false),
                        CaptureDateTime = c.DateTime(nullable: false),
                        RegistrationPlace = c.String(maxLength: 10),
                        RegistrationDate = c.String(maxLength: 3),
                        QtyPackage = c.Decimal(nullable: false, precision: 18, scale: 2),
                        TypePackage = c.Decimal(nullable: false, precision: 18, scale: 2),
                        Currency = c.String(maxLength: 2),
                        Exchange = c.String(maxLength: 3),
                        Origin = c.String(maxLength: 1),
                        RegistrationBooker = c.Short(nullable: false),
                        TourRequestID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.VendorID)
                .ForeignKey("dbo.TourRequests", t => t.TourRequestID, cascadeDelete: true)
                .Index(t => t.TourRequestID);
            
            // Standalone table with no foreign keys and no secondary index. No cascade ever
            // touches it, and its rows are removed only when Down drops the table.
            CreateTable(
                "dbo.OrgReloadInfos",
                c => new
                    {
                        OrgReloadInfoID = c.Int(nullable: false, identity: true),
                        ContainerNumber = c.String(maxLength: 10),
                        ImpExp = c.String(maxLength: 5),
                        ImpExpComp = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.OrgReloadInfoID);
            
            // Optional child of Unloads. UnloadID is nullable and the key has no cascade. Deleting
            // an unload that still has vehicles therefore fails. Because unloads themselves
            // cascade from tour requests, deleting such a tour request fails too, until the
            // vehicles are removed or their UnloadID is cleared.
            CreateTable(
                "dbo.UnloadTransShipVehicles",
                c => new
                    {
                        UnloadTransShipVehicleID = c.Int(nullable: false, identity: true),
                        Destination = c.String(maxLength: 15),
                        OrgContainerCondition = c.Int(nullable: false),
                        VehicleRegNumber = c.String(maxLength: 10),
                        HaulierCode = c.String(maxLength: 5),
                        HaulierName = c.String(maxLength: 100),
                        TankSizeLiquidBulk = c.Decimal(nullable: false, precision: 18, scale: 2),
                        DimensionsSize = c.Decimal(nullable: false, precision: 18, scale: 2),
                        ExpectedWeightLiquidBulk = c.Decimal(nullable: false, precision: 18, scale: 2),
                        ContainerExposed = c.Decimal(nullable: false, precision: 18, scale: 2),
                        PackagingTypeCode = c.String(maxLength: 2),
                        CountryOrMonitorCodeLoadingPoint = c.String(maxLength: 15),
                        PartialUnloading = c.Boolean(nullable: false),
                        UnloadID = c.Int(),
                    })
                .PrimaryKey(t => t.UnloadTransShipVehicleID)
                .ForeignKey("dbo.Unloads", t => t.UnloadID)
                .Index(t => t.UnloadID);
            
            // These added string columns are nullable and unbounded, so existing Company rows
            // simply get NULL.
            AddColumn("dbo.Company", "ReloadUpdateAddress", c => c.String());
            AddColumn("dbo.Company", "ReloadUpdateUsername", c => c.String());
            AddColumn("dbo.Company", "ReloadUpdatePassword", c => c.String());
            // The column is non-nullable on a table that may already hold rows. The EF6 SQL Server
            // generator then supplies the CLR default as the column default, so existing companies
            // get false.
            AddColumn("dbo.Company", "ReloadUpdateAddressVerified", c => c.Boolean(nullable: false));
            AddColumn("dbo.Company", "IncludeWorkEmail", c => c.Boolean(nullable: false));
            // Capped at 60 characters, the same length Up gives to Depots.Email.
            AddColumn("dbo.Company", "WorkEmail", c => c.String(maxLength: 60));
            // Non-nullable smallint, so existing vessels receive 0. Values must fit the range
            // -32768 to 32767.
            AddColumn("dbo.Vessels", "VesselCapacity", c => c.Short(nullable: false));
            // Narrowing an nvarchar(max) column to a fixed length fails if any existing value is
            // longer. For example, a 120-character depot name stops this step, so such data has to
            // be shortened first. Leaving out nullable keeps the column nullable.
            AlterColumn("dbo.Depots", "Name", c => c.String(maxLength: 100));
            AlterColumn("dbo.Depots", "Email", c => c.String(maxLength: 60));
            AlterColumn("dbo.ErrorCodes", "ErrorCodeDescription", c => c.String(maxLength: 60));
            AlterColumn("dbo.Trucks", "RegNumber", c => c.String(maxLength: 10));
            AlterColumn("dbo.Vessels", "VesselName", c => c.String(maxLength: 60));
        }
        
        /// <summary>
        /// Reverses Up step by step: constraints first, then column changes, then tables. This
        /// order lets each drop succeed without another object still depending on it.
        /// </summary>
        public override void Down()
        {
            // Foreign keys are dropped before anything else so that no constraint blocks the
            // index, column and table drops that follow.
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
            // Only the key to dbo.Depots is removed. The Depots table itself stays, because Up did
            // not create it.
            DropForeignKey("dbo.TourRequests", "DepotID", "dbo.Depots");
            // The column-array form finds an index by the default name EF derives from its
            // columns. The indexes Up created with an explicit name are dropped by that name
            // instead.
            DropIndex("dbo.UnloadTransShipVehicles", new[] { "UnloadID" });
            DropIndex("dbo.Vendors", new[] { "TourRequestID" });
            DropIndex("dbo.Unloads", new[] { "CustomerID" });
            DropIndex("dbo.Unloads", new[] { "HaulierID" });
            DropIndex("dbo.Unloads", new[] { "VesselID" });
            DropIndex("dbo.Unloads", new[] { "TourRequestID" });
            DropIndex("dbo.Routes", new[] { "TourRequestID" });
            DropIndex("dbo.SolviNiaCSVs", new[] { "TourRequestID" });
            // The composite unique index has to be dropped by its explicit name, because it was
            // created with one.
            DropIndex("dbo.SolviNiaCSVs", "RegNumANDDateTimeIndex");
            DropIndex("dbo.Errors", new[] { "TourRequestID" });
            DropIndex("dbo.Drivers", new[] { "TourRequestID" });
            DropIndex("dbo.TourRequests", new[] { "DepotID" });
            DropIndex("dbo.TourRequests", "CSVFilenameIndex");
            DropIndex("dbo.TourRequests", "ProcessStatusIndex");
            DropIndex("dbo.Cips", new[] { "TourRequestID" });
            // Widening back to nvarchar(max) cannot truncate anything, so these steps succeed
            // whatever data the columns hold.
            AlterColumn("dbo.Vessels", "VesselName", c => c.String());
            AlterColumn("dbo.Trucks", "RegNumber", c => c.String());
            AlterColumn("dbo.ErrorCodes", "ErrorCodeDescription", c => c.String());
            AlterColumn("dbo.Depots", "Email", c => c.String());
            AlterColumn("dbo.Depots", "Name", c => c.String());
            // Dropping the added columns discards the values stored in them. Running Up again
            // recreates them with defaults, not with the earlier data.
            DropColumn("dbo.Vessels", "VesselCapacity");
            DropColumn("dbo.Company", "WorkEmail");
            DropColumn("dbo.Company", "IncludeWorkEmail");
            DropColumn("dbo.Company", "ReloadUpdateAddressVerified");
            DropColumn("dbo.Company", "ReloadUpdatePassword");
            DropColumn("dbo.Company", "ReloadUpdateUsername");
            DropColumn("dbo.Company", "ReloadUpdateAddress");
            // All foreign keys and indexes are already gone at this point, so the tables can be
            // dropped in this order. All rows stored in them are lost.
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
