/*
 * Defines an Entity Framework 6 code-first migration that reshapes a MySQL schema for reload
 * updates. Up creates twelve tables. Most of them are children of TourRequests, joined by
 * cascading foreign keys, and Unloads also points at Customers, Hauliers and the existing Vessels
 * table. Up then adds reload service settings to Company and a capacity to Vessels, and narrows
 * several string columns. Down undoes these steps in reverse: foreign keys, then indexes, then
 * column changes, then tables. The migrator runs each method's operations in the order they are
 * issued, so a foreign key, index or table that another step relies on must be handled before that
 * step.
 */
namespace LanviTia.SolviNia.Data.MigrationsMySQL
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    public sealed partial class ReloadUpdate : DbMigration
    {
        /// <summary>
        /// Run when the database is migrated forward. Depots, Vessels, Company, ErrorCodes and
        /// Trucks already exist, because this method only adds to them or alters them.
        /// </summary>
        public override void Up()
        {
            // Each Cips row belongs to one tour request; cascadeDelete means deleting that
            // TourRequests row also deletes its Cips rows. Decimal(18,2) keeps two places, so a
            // mass of 1234.567 is stored as 1234.57, and precision 0 keeps DateTime values to
            // whole seconds.
            CreateTable(
                "Cips",
                c => new
                    {
                        CipID = c.Int(nullable: false, identity: true),
                        CipDateTimeOut = c.DateTime(nullable: false, precision: 0),
                        CipDateTimeIn = c.DateTime(nullable: false, precision: 0),
                        CipLoadMass = c.Decimal(nullable: false, precision: 18, scale: 2),
                        CipResidualMass = c.Decimal(nullable: false, precision: 18, scale: 2),
                        CipCounter = c.Int(nullable: false),
                        CipContainerID = c.String(maxLength: 3, storeType: "nvarchar"),
                        TourRequestID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.CipID)
                .ForeignKey("TourRequests", t => t.TourRequestID, cascadeDelete: true)
                .Index(t => t.TourRequestID);
            
            // TourRequests is the parent of most tables here. RefNumber is a smallint, so it holds
            // only -32768 to 32767, unlike the int RefNumber on Unloads and Vendors. CSVFilename
            // is the only required string and is capped at 40 characters.
            CreateTable(
                "TourRequests",
                c => new
                    {
                        TourRequestID = c.Int(nullable: false, identity: true),
                        RefNumber = c.Short(nullable: false),
                        MessWeighbridgeDataFld2 = c.String(maxLength: 20, storeType: "nvarchar"),
                        MessWeighbridgeDataFld3 = c.String(maxLength: 15, storeType: "nvarchar"),
                        MessWeighbridgeDataFld4 = c.String(maxLength: 3, storeType: "nvarchar"),
                        MessWeighbridgeDataFld5 = c.String(maxLength: 5, storeType: "nvarchar"),
                        MessWeighbridgeDataFld6 = c.String(maxLength: 3, storeType: "nvarchar"),
                        MessWeighbridgeDataFld14 = c.DateTime(nullable: false, precision: 0),
                        MessWeighbridgeDataFld15 = c.String(maxLength: 10, storeType: "nvarchar"),
                        MessWeighbridgeDataFld16 = c.String(maxLength: 5, storeType: "nvarchar"),
                        CSVFilename = c.String(nullable: false, maxLength: 40),
                        ProcessStatus = c.Int(nullable: false),
                        DepotID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.TourRequestID)
                .Index(t => t.DepotID);
            
            // Deleting a depot cascades to its tour requests and, through their cascading keys, to
            // their child rows. The key is added separately because Depots is an existing table.
            AddForeignKey("TourRequests", "DepotID", "Depots", "DepotID", cascadeDelete: true);
            // Non-unique index, so lookups and filters on ProcessStatus can use it; many tour
            // requests may share one status.
            CreateIndex("TourRequests", "ProcessStatus", name: "ProcessStatusIndex");
            // Unique, so inserting a second tour request with the same CSVFilename is rejected,
            // and a file name maps to at most one tour request.
            CreateIndex("TourRequests", "CSVFilename", unique: true, name: "CSVFilenameIndex");
            
            // Drivers rows are removed with their tour request. The maxLength values cap
            // DriverCode at 30 characters and Distance at 3.
            CreateTable(
                "Drivers",
                c => new
                    {
                        DriverID = c.Int(nullable: false, identity: true),
                        LiftNumber = c.Int(nullable: false),
                        Distance = c.String(maxLength: 3, storeType: "nvarchar"),
                        DriverCode = c.String(maxLength: 30, storeType: "nvarchar"),
                        DriverConfirmAssigningDateTime = c.DateTime(nullable: false, precision: 0),
                        DriverMobilePhone = c.DateTime(nullable: false, precision: 0),
                        TourRequestID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.DriverID)
                .ForeignKey("TourRequests", t => t.TourRequestID, cascadeDelete: true)
                .Index(t => t.TourRequestID);
            
            // Errors rows belong to a tour request and are deleted with it. Description is
            // required, while ErrorResponseCode and ErrorPosition are non-null ints.
            CreateTable(
                "Errors",
                c => new
                    {
                        ErrorID = c.Int(nullable: false, identity: true),
                        ErrorResponseCode = c.Int(nullable: false),
                        ErrorPosition = c.Int(nullable: false),
                        Description = c.String(nullable: false),
                        TourRequestID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ErrorID)
                .ForeignKey("TourRequests", t => t.TourRequestID, cascadeDelete: true)
                .Index(t => t.TourRequestID);
            
            // SolviNiaCSVs has one row per imported CSV record and is tied to its tour request
            // with cascade delete. Its coordinate and weight decimals keep two places, so a
            // latitude of 51.123456 is stored as 51.12.
            CreateTable(
                "SolviNiaCSVs",
                c => new
                    {
                        SolviNiaCSVID = c.Int(nullable: false, identity: true),
                        DatabaseID = c.String(maxLength: 10, storeType: "nvarchar"),
                        RealDateTime = c.DateTime(nullable: false, precision: 0),
                        RegisteringSite = c.Short(nullable: false),
                        EmailData = c.String(maxLength: 15, storeType: "nvarchar"),
                        LtUserID = c.String(maxLength: 30, storeType: "nvarchar"),
                        Source = c.Short(nullable: false),
                        Number_1 = c.String(maxLength: 10, storeType: "nvarchar"),
                        RegNumber = c.String(maxLength: 10, storeType: "nvarchar"),
                        Longitude1 = c.Decimal(nullable: false, precision: 18, scale: 2),
                        Latitude1 = c.Decimal(nullable: false, precision: 18, scale: 2),
                        Latitude2 = c.Decimal(nullable: false, precision: 18, scale: 2),
                        Longitude2 = c.Decimal(nullable: false, precision: 18, scale: 2),
                        TransShipmentLatitude = c.Decimal(nullable: false, precision: 18, scale: 2),
                        Driver_ID = c.Short(nullable: false),
                        Container_Length = c.String(maxLength: 20, storeType: "nvarchar"),
                        WbTareWeight = c.String(maxLength: 20, storeType: "nvarchar"),
                        AmountOfMaterial = c.String(maxLength: 15, storeType: "nvarchar"),
                        PreWeight = c.Int(nullable: false),
                        Location_ID_1 = c.Int(nullable: false),
                        MaterialOrignCode = c.Int(nullable: false),
                        MaterialInResidueCode = c.Int(nullable: false),
                        TransShipmentLongitude = c.Decimal(nullable: false, precision: 18, scale: 2),
                        TransShipmentAmountOfMaterial = c.Decimal(nullable: false, precision: 18, scale: 2),
                        PriceZone = c.Decimal(nullable: false, precision: 18, scale: 2),
                        Source1 = c.Short(nullable: false),
                        Destination1 = c.Short(nullable: false),
                        CSSType = c.Short(nullable: false),
                        Number_2 = c.Short(nullable: false),
                        TransShipmentMaterialCode = c.Short(nullable: false),
                        LengthOfHydraulicArm = c.String(maxLength: 20, storeType: "nvarchar"),
                        Location2 = c.Int(nullable: false),
                        CsvsId = c.String(maxLength: 20, storeType: "nvarchar"),
                        Idn = c.String(maxLength: 20, storeType: "nvarchar"),
                        MaterialInResidue = c.Decimal(nullable: false, precision: 18, scale: 2),
                        MaterialDescription = c.String(maxLength: 20, storeType: "nvarchar"),
                        NetWeight = c.Decimal(nullable: false, precision: 18, scale: 2),
                        TourRequestID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.SolviNiaCSVID)
                .ForeignKey("TourRequests", t => t.TourRequestID, cascadeDelete: true)
                .Index(t => t.TourRequestID);
            
            // Composite unique index: RegNumber "AB123" may appear at many RealDateTime values,
            // but not twice at the same one. RegNumber is nullable, and MySQL unique indexes
            // accept any number of NULLs, so rows without a RegNumber never collide here.
            CreateIndex("SolviNiaCSVs", new[] { "RegNumber", "RealDateTime" }, unique: true, name: "RegNumANDDateTimeIndex");
            
            // Routes rows are kept per tour request and are deleted with it. Several short text
            // columns cap lengths, such as Distance at 2 characters and Longitude at 3.
            CreateTable(
                "Routes",
                c => new
                    {
                        RouteID = c.Int(nullable: false, identity: true),
                        TourRequestID = c.Int(nullable: false),
                        Time = c.DateTime(nullable: false, precision: 0),
                        RoundRouteNo = c.Int(nullable: false),
                        Longitude = c.String(maxLength: 3, storeType: "nvarchar"),
                        Speed = c.Int(nullable: false),
                        Latitude = c.String(maxLength: 3, storeType: "nvarchar"),
                        Distance = c.String(maxLength: 2, storeType: "nvarchar"),
                        Km = c.String(maxLength: 3, storeType: "nvarchar"),
                        Poll = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.RouteID)
                .ForeignKey("TourRequests", t => t.TourRequestID, cascadeDelete: true)
                .Index(t => t.TourRequestID);
            
            // VesselID, CustomerID and HaulierID are nullable ints, so an unload can be stored
            // before the reload assigns them. Their keys do not cascade, so a customer, haulier or
            // vessel still referenced by an unload cannot be deleted. Only the TourRequests key
            // cascades.
            CreateTable(
                "Unloads",
                c => new
                    {
                        UnloadID = c.Int(nullable: false, identity: true),
                        TourRequestID = c.Int(nullable: false),
                        DateTimeIn = c.DateTime(nullable: false, precision: 0),
                        DateTimeOut = c.DateTime(nullable: false, precision: 0),
                        ErrorMessage = c.DateTime(nullable: false, precision: 0),
                        AllowContinueWithoutSign = c.Boolean(nullable: false),
                        RefNumber = c.Int(nullable: false),
                        MessWeighbridgeDataFld2 = c.String(maxLength: 5, storeType: "nvarchar"),
                        DriverCode = c.String(maxLength: 5, storeType: "nvarchar"),
                        TransporterCode = c.String(maxLength: 5, storeType: "nvarchar"),
                        IncomingLorryNumber = c.Int(nullable: false),
                        OutgoingLorryRegistrationNumber = c.String(maxLength: 3, storeType: "nvarchar"),
                        IncomingLorryCapacityCode = c.Decimal(nullable: false, precision: 18, scale: 2),
                        OutgoingLorryCapacityGrossWeight = c.Decimal(nullable: false, precision: 18, scale: 2),
                        OutgoingLorryCapacityCode = c.String(maxLength: 1, storeType: "nvarchar"),
                        OutgoingLorryCapacityNetWeight = c.Decimal(nullable: false, precision: 18, scale: 2),
                        OutgoingLorryRegistrationLetter = c.String(maxLength: 2, storeType: "nvarchar"),
                        OutgoingLorryRegistrationDigits = c.String(maxLength: 3, storeType: "nvarchar"),
                        DriversLicenceGrouped = c.Short(nullable: false),
                        Mine = c.Boolean(nullable: false),
                        MachineInfo = c.Int(nullable: false),
                        TransactionRepaired = c.DateTime(nullable: false, precision: 0),
                        PredeterminedQuantity = c.Decimal(nullable: false, precision: 18, scale: 2),
                        WastetransferUnitRefNumber = c.Int(nullable: false),
                        VesselID = c.Int(),
                        CustomerID = c.Int(),
                        HaulierID = c.Int(),
                    })
                .PrimaryKey(t => t.UnloadID)
                .ForeignKey("Customers", t => t.CustomerID, cascadeDelete: false)
                .ForeignKey("Hauliers", t => t.HaulierID, cascadeDelete: false)
                .ForeignKey("TourRequests", t => t.TourRequestID, cascadeDelete: true)
                .Index(t => t.TourRequestID)
                .Index(t => t.VesselID)
                .Index(t => t.HaulierID)
                .Index(t => t.CustomerID);
            
            // Vessels is not created in this migration, so its key is added with AddForeignKey.
            // The VesselID index was already built in the Unloads table definition.
            AddForeignKey("Unloads", "VesselID", "Vessels", "VesselID", cascadeDelete: false);
            
            // Customers has no foreign keys of its own; Unloads.CustomerID points at it without
            // cascade, and the name is capped at 120 characters.
            CreateTable(
                "Customers",
                c => new
                    {
                        CustomerID = c.Int(nullable: false, identity: true),
                        ExternalView = c.Short(nullable: false),
                        Name = c.String(maxLength: 120, storeType: "nvarchar"),
                        HasMessWeighBridgeDataFld7 = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.CustomerID);
            
            // Hauliers is referenced by Unloads.HaulierID without cascade, and the name is capped
            // at 100 characters.
            CreateTable(
                "Hauliers",
                c => new
                    {
                        HaulierID = c.Int(nullable: false, identity: true),
                        Name = c.String(maxLength: 100, storeType: "nvarchar"),
                        EnforceUniqueDriverName = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.HaulierID);
            
            // Vendors rows are children of a tour request and go with it on delete; the postal
            // coordinates keep two decimal places like the other decimals here.
            CreateTable(
                "Vendors",
                c => new
                    {
                        VendorID = c.Int(nullable: false, identity: true),
                        RefNumber = c.Int(nullable: false),
                        CreateDateTime = c.DateTime(nullable: false, precision: 0),
                        ModifyDateTime = c.DateTime(nullable: false, precision: 0),
                        PostalCode = c.String(maxLength: 10, storeType: "nvarchar"),
                        Country = c.String(maxLength: 3, storeType: "nvarchar"),
                        PostalAddressLon = c.Decimal(nullable: false, precision: 18, scale: 2),
                        PostalAddressLat = c.Decimal(nullable: false, precision: 18, scale: 2),
                        PostalAddressAreaID = c.String(maxLength: 2, storeType: "nvarchar"),
                        CityID = c.String(maxLength: 3, storeType: "nvarchar"),
                        BusinessArea = c.String(maxLength: 1, storeType: "nvarchar"),
                        MessWeighbridgeDataFld27 = c.Short(nullable: false),
                        TourRequestID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.VendorID)
                .ForeignKey("TourRequests", t => t.TourRequestID, cascadeDelete: true)
                .Index(t => t.TourRequestID);
            
            // OrgReloadInfos has no foreign key, so its rows stay when tour requests or unloads
            // are deleted and are not checked against them.
            CreateTable(
                "OrgReloadInfos",
                c => new
                    {
                        OrgReloadInfoID = c.Int(nullable: false, identity: true),
                        Trucks_RegNumber = c.String(maxLength: 10, storeType: "nvarchar"),
                        Trucks_Country = c.String(maxLength: 5, storeType: "nvarchar"),
                        OrgIsOnReload = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.OrgReloadInfoID);
            
            // UnloadID is nullable and does not cascade. Deleting an Unload that still has vehicle
            // rows is refused, including when the delete comes through the TourRequests cascade.
            CreateTable(
                "UnloadTransShipVehicles",
                c => new
                    {
                        UnloadTransShipVehicleID = c.Int(nullable: false, identity: true),
                        Container_ID = c.String(maxLength: 15, storeType: "nvarchar"),
                        SequenceNumber = c.Int(nullable: false),
                        LicensePlate_Type = c.String(maxLength: 10, storeType: "nvarchar"),
                        LicensePlate_ShortText = c.String(maxLength: 5, storeType: "nvarchar"),
                        LicensePlate_Country = c.String(maxLength: 1, storeType: "nvarchar"),
                        TransShipmentHistory_Latitude = c.Decimal(nullable: false, precision: 18, scale: 2),
                        TransShipmentHistory_Longitude = c.Decimal(nullable: false, precision: 18, scale: 2),
                        TransShipmentHistory_EventDateTime = c.Decimal(nullable: false, precision: 18, scale: 2),
                        TransShipmentHistory_Bulk = c.Decimal(nullable: false, precision: 18, scale: 2),
                        TransShipmentHistory_ConveyorBelt = c.String(maxLength: 2, storeType: "nvarchar"),
                        TransShipmentHistory_CrawlerCrane = c.String(maxLength: 15, storeType: "nvarchar"),
                        TransShipmentHistory_SelfUnloading = c.Boolean(nullable: false),
                        UnloadID = c.Int(),
                    })
                .PrimaryKey(t => t.UnloadTransShipVehicleID)
                .ForeignKey("Unloads", t => t.UnloadID, cascadeDelete: false)
                .Index(t => t.UnloadID);
            
            // These three required columns hold the reload service endpoint, user name and
            // encrypted password, which RUPage3 reads when it builds the service client. It
            // decrypts the password with PasswordHelper first.
            AddColumn("Company", "ReloadUpdateAddress", c => c.String(nullable: false));
            AddColumn("Company", "ReloadUpdateUsername", c => c.String(nullable: false));
            AddColumn("Company", "ReloadUpdatePassword", c => c.String(nullable: false));
            // Required booleans, so every Company row holds a true or false value rather than
            // null.
            AddColumn("Company", "ReloadUpdateAddressVerified", c => c.Boolean(nullable: false));
            AddColumn("Company", "IncludeWorkEmail", c => c.Boolean(nullable: false));
            // WorkEmail is the only new Company string that is nullable, and it is capped at 60
            // characters.
            AddColumn("Company", "WorkEmail", c => c.String(maxLength: 60, storeType: "nvarchar"));
            // Required smallint, so capacities range from -32768 to 32767.
            AddColumn("Vessels", "VesselCapacity", c => c.Short(nullable: false));
            // No nullable argument is given, so these string columns become nullable with a length
            // cap. Values longer than the new cap make the alter fail or be truncated, depending
            // on the server's SQL mode.
            AlterColumn("Depots", "Name", c => c.String(maxLength: 100, storeType: "nvarchar"));
            AlterColumn("Depots", "Email", c => c.String(maxLength: 60, storeType: "nvarchar"));
            AlterColumn("ErrorCodes", "ErrorCodeDescription", c => c.String(maxLength: 60, storeType: "nvarchar"));
            // Trucks.RegNumber gets the same 10-character cap as SolviNiaCSVs.RegNumber and
            // OrgReloadInfos.Trucks_RegNumber.
            AlterColumn("Trucks", "RegNumber", c => c.String(maxLength: 10, storeType: "nvarchar"));
            AlterColumn("Vessels", "VesselName", c => c.String(maxLength: 60, storeType: "nvarchar"));
        }
        
        /// <summary>
        /// Run when the migration is rolled back. It removes everything Up added, in the reverse
        /// order of dependency, and the data in the dropped tables and columns is lost.
        /// </summary>
        public override void Down()
        {
            // Every foreign key is dropped before any index or table, because MySQL refuses to
            // drop an index that backs a foreign key or a table that another table still
            // references.
            DropForeignKey("UnloadTransShipVehicles", "UnloadID", "Unloads");
            DropForeignKey("Cips", "TourRequestID", "TourRequests");
            DropForeignKey("Vendors", "TourRequestID", "TourRequests");
            // Matches the key added by AddForeignKey in Up, identified by the same dependent
            // table, column and principal table.
            DropForeignKey("Unloads", "VesselID", "Vessels");
            DropForeignKey("Unloads", "TourRequestID", "TourRequests");
            DropForeignKey("Unloads", "HaulierID", "Hauliers");
            DropForeignKey("Unloads", "CustomerID", "Customers");
            DropForeignKey("Routes", "TourRequestID", "TourRequests");
            DropForeignKey("SolviNiaCSVs", "TourRequestID", "TourRequests");
            DropForeignKey("Errors", "TourRequestID", "TourRequests");
            DropForeignKey("Drivers", "TourRequestID", "TourRequests");
            // Dropped last among the keys; this undoes the separate AddForeignKey from
            // TourRequests to Depots.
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
            // Unique indexes created with a name in Up have to be dropped by that name, here
            // RegNumANDDateTimeIndex.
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
            // Dropping VesselCapacity discards every stored capacity, and rolling forward again
            // starts each vessel with a fresh column.
            DropColumn("Vessels", "VesselCapacity");
            DropColumn("Company", "WorkEmail");
            DropColumn("Company", "IncludeWorkEmail");
            DropColumn("Company", "ReloadUpdateAddressVerified");
            DropColumn("Company", "ReloadUpdatePassword");
            DropColumn("Company", "ReloadUpdateUsername");
            // After this the Company table no longer holds any reload service address, user name
            // or password.
            DropColumn("Company", "ReloadUpdateAddress");
            // Child tables go before their parents, so UnloadTransShipVehicles goes before Unloads
            // and TourRequests goes near the end.
            DropTable("UnloadTransShipVehicles");
            DropTable("OrgReloadInfos");
            DropTable("Vendors");
            // Hauliers and Customers can go before Unloads because the Unloads keys pointing at
            // them were dropped at the start of this method.
            DropTable("Hauliers");
            DropTable("Customers");
            DropTable("Unloads");
            DropTable("Routes");
            DropTable("SolviNiaCSVs");
            DropTable("Errors");
            DropTable("Drivers");
            // TourRequests can be dropped before Cips because the Cips key to it was already
            // dropped; no remaining constraint links the two.
            DropTable("TourRequests");
            DropTable("Cips");
        }
    }
}
