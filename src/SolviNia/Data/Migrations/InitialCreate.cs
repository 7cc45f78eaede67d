/*
 * Defines the first schema migration. Up creates six independent tables, each keyed by an
 * auto-incrementing integer identity column, and Down drops those same six tables. The other
 * partial half of InitialCreate supplies the migration Id and the target model read from
 * resources, and reports no source model. No foreign keys or indexes are declared, so the tables
 * do not depend on each other.
 */
namespace LanviTia.SolviNia.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class InitialCreate : DbMigration
    {
        /// <summary>
        /// String columns given only a maxLength are nullable, because EF migrations default
        /// nullable to true. Numeric and boolean columns pass nullable: false, so every insert must
        /// supply them.
        /// </summary>
        public override void Up()
        {
            // Company rows hold name, address, credit, printing and footer settings. SID and
            // NextSID each allow up to 36 characters.
            CreateTable(
                "dbo.Company",
                c => new
                    {
                        CompanyID = c.Int(nullable: false, identity: true),
                        Name = c.String(maxLength: 60),
                        Address1 = c.String(maxLength: 60),
                        Address2 = c.String(maxLength: 60),
                        City = c.String(maxLength: 20),
                        State = c.String(maxLength: 20),
                        PostalCode = c.String(maxLength: 10),
                        Country = c.String(maxLength: 20),
                        CreditLimit = c.Int(nullable: false),
                        IsFederal = c.Boolean(nullable: false),
                        TariffReference = c.String(maxLength: 20),
                        Priority = c.Short(nullable: false),
                        SID = c.String(maxLength: 36),
                        NextSID = c.String(maxLength: 36),
                        PrinterName = c.String(maxLength: 100),
                        PrintCopies = c.Boolean(nullable: false),
                        Copies = c.Short(nullable: false),
                        FooterNote = c.String(maxLength: 500),
                        IsSecondNoteSheet = c.Boolean(nullable: false),
                        IsArchiveDocument = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.CompanyID);
            
            // TruckID is a plain non-null int with no foreign key to dbo.Trucks, so the database
            // does not check that it matches a truck. TruckName is a separate 20-character column.
            CreateTable(
                "dbo.Depots",
                c => new
                    {
                        DepotID = c.Int(nullable: false, identity: true),
                        Name = c.String(maxLength: 20),
                        TruckID = c.Int(nullable: false),
                        TruckName = c.String(maxLength: 20),
                        OffLoadTime = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.DepotID);
            
            CreateTable(
                "dbo.ErrorCodes",
                c => new
                    {
                        ErrorCodeID = c.Int(nullable: false, identity: true),
                        ErrorCode = c.Int(nullable: false),
                        Description = c.String(maxLength: 20),
                        UpdateNeeded = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ErrorCodeID);
            
            // CPL is a non-null smallint (Int16), so its values must fit in -32768 to 32767.
            CreateTable(
                "dbo.Trucks",
                c => new
                    {
                        TruckID = c.Int(nullable: false, identity: true),
                        CPL = c.Short(nullable: false),
                        Name = c.String(maxLength: 20),
                        IsVacuumTruck = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.TruckID);
            
            // UserID is the identity key, while UserID2 is an unrelated nullable string of up to
            // 60 characters.
            CreateTable(
                "dbo.Users",
                c => new
                    {
                        UserID = c.Int(nullable: false, identity: true),
                        FirstName = c.String(maxLength: 20),
                        LastName = c.String(maxLength: 20),
                        UserID2 = c.String(maxLength: 60),
                        APIKey = c.String(maxLength: 20),
                        CipherKey = c.String(maxLength: 20),
                        PetroCompanyID = c.String(maxLength: 20),
                        IsCloudKeyManager = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.UserID);
            
            // AmpCTNumber is a non-null smallint, just like CPL in dbo.Trucks.
            CreateTable(
                "dbo.Vessels",
                c => new
                    {
                        VesselID = c.Int(nullable: false, identity: true),
                        AmpCTNumber = c.Short(nullable: false),
                        Name = c.String(maxLength: 20),
                        IsAmpCertified = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.VesselID);
            
        }
        
        /// <summary>
        /// Drops the tables in the reverse of their creation order. With no foreign keys between
        /// them the order is not enforced, but every dropped table loses all its rows.
        /// </summary>
        public override void Down()
        {
            DropTable("dbo.Vessels");
            DropTable("dbo.Users");
            DropTable("dbo.Trucks");
            DropTable("dbo.ErrorCodes");
            DropTable("dbo.Depots");
            DropTable("dbo.Company");
        }
    }
}
