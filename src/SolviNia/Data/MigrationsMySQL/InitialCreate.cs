namespace LanviTia.SolviNia.Data.MigrationsMySQL
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    using System.Resources;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class InitialCreate : DbMigration, IMigrationMetadata
    {
        private readonly ResourceManager Resources = new ResourceManager(typeof(InitialCreate));

        string IMigrationMetadata.Id
        {
            get { return "201508281404218_InitialCreate"; }
        }

        string IMigrationMetadata.Source
        {
            get { return null; }
        }

        string IMigrationMetadata.Target
        {
            get { return Resources.GetString("Target"); }
        }

        public override void Up()
        {            
            CreateTable(
                "Company",
                c => new
                    {
                        CompanyID = c.Int(nullable: false, identity: true),
                        SMSPrefix = c.String(nullable: false),
                        OfficePhone = c.String(maxLength: 60, storeType: "nvarchar"),
                        Name = c.String(nullable: false),
                        Code = c.String(nullable: false),
                        CodeV1 = c.String(nullable: false),
                        Rights = c.String(nullable: false),
                        MaxWeighbridges = c.Int(nullable: false),
                        CanUseCamera = c.Boolean(nullable: false),
                        Password = c.String(nullable: false),
                        CompanySMSPrefix = c.Short(nullable: false),
                        WebSitePath = c.String(nullable: false),
                        Email = c.String(nullable: false),
                        VMSBaseURL = c.String(nullable: false),
                        UseVMS = c.Boolean(nullable: false),
                        CanCheckinOutschool = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.CompanyID);
            
            CreateTable(
                "Depots",
                c => new
                    {
                        DepotID = c.Int(nullable: false, identity: true),
                        Name = c.String(nullable: false),
                        CompanyID = c.Int(nullable: false),
                        Address = c.String(nullable: false),
                        Active = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.DepotID);
            
            CreateTable(
                "ErrorCodes",
                c => new
                    {
                        ErrorCodeID = c.Int(nullable: false, identity: true),
                        CompanyID = c.Int(nullable: false),
                        Description = c.String(nullable: false),
                        Active = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.ErrorCodeID);
            
            CreateTable(
                "Trucks",
                c => new
                    {
                        TruckID = c.Int(nullable: false, identity: true),
                        CompanyID = c.Short(nullable: false),
                        Plate = c.String(nullable: false),
                        Active = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.TruckID);
            
            CreateTable(
                "Users",
                c => new
                    {
                        UserID = c.Int(nullable: false, identity: true),
                        First_Name = c.String(maxLength: 20, storeType: "nvarchar"),
                        Family_Name = c.String(maxLength: 20, storeType: "nvarchar"),
                        Password = c.String(maxLength: 60, storeType: "nvarchar"),
                        Email = c.String(nullable: false),
                        Mobile = c.String(maxLength: 20, storeType: "nvarchar"),
                        Active = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.UserID);
            
            CreateTable(
                "Vessels",
                c => new
                    {
                        VesselID = c.Int(nullable: false, identity: true),
                        CompanyID = c.Short(nullable: false),
                        Name = c.String(nullable: false),
                        Active = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.VesselID);
            
        }
        
        public override void Down()
        {
            DropTable("Vessels");
            DropTable("Users");
            DropTable("Trucks");
            DropTable("ErrorCodes");
            DropTable("Depots");
            DropTable("Company");
        }
    }
}
