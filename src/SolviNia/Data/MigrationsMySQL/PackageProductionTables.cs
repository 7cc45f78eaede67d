using System;
using System.CodeDom.Compiler;
using System.Collections.Generic;
using System.Data.Entity.Infrastructure.Annotations;
using System.Data.Entity.Migrations;
using System.Data.Entity.Migrations.Infrastructure;

namespace LanviTia.SolviNia.Data.MigrationsMySQL
{
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class PackageProductionTables : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "Packages.PackagesOperations",
                c => new
                    {
                        IdPackage = c.Int(nullable: false, identity: true),
                        IdPointPackage = c.Int(nullable: false),
                        date_package_date = c.DateTime(nullable: false, precision: 0),
                        IdPackageBought = c.Int(nullable: false),
                        receiptCode = c.String(maxLength: 3, storeType: "nvarchar"),
                        IdBoughtPackage = c.Int(nullable: false),
                        packageGroupCode = c.String(maxLength: 3, storeType: "nvarchar"),
                        packageType = c.String(maxLength: 2, storeType: "nvarchar"),
                        packageCode = c.String(maxLength: 3, storeType: "nvarchar"),
                        IdPackageRewardRule = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.IdPackage);
            
            CreateTable(
                "Packages.Packages",
                c => new
                    {
                        IdPackageBought = c.Int(nullable: false, identity: true,
                            annotations: new Dictionary<string, AnnotationValues>
                            {
                                {
                                    "MySql:AutoIncrement",
                                    new AnnotationValues(oldValue: null, newValue: "True")
                                },
                            }),
                        receiptCode = c.String(maxLength: 3, storeType: "nvarchar"),
                        IdPackage = c.Int(nullable: false),
                        packageGroupCode = c.String(maxLength: 3, storeType: "nvarchar"),
                        packageType = c.String(maxLength: 2, storeType: "nvarchar"),
                        packageCode = c.String(maxLength: 3, storeType: "nvarchar"),
                    })
                .PrimaryKey(t => t.IdPackageBought);
            
            CreateTable(
                "Rewards.PackageRewardRules",
                c => new
                    {
                        IdPackageRewardRule = c.Int(nullable: false),
                        isToAppoint = c.Boolean(nullable: false),
                        DaysSpace = c.Int(),
                    })
                .PrimaryKey(t => t.IdPackageRewardRule);
            
            CreateTable(
                "Production.Productions",
                c => new
                    {
                        IdProduction = c.Int(nullable: false, identity: true),
                        IdInventory = c.Int(nullable: false),
                        productionDate = c.DateTime(nullable: false, precision: 0),
                        productionProductionDate = c.DateTime(nullable: false, precision: 0),
                        productionExpirationDate = c.DateTime(nullable: false, precision: 0),
                        isDoused = c.Boolean(nullable: false),
                        IdOperator = c.Int(nullable: false),
                        productionUserCode = c.String(maxLength: 5, storeType: "nvarchar"),
                        productionComputerCode = c.String(maxLength: 5, storeType: "nvarchar"),
                        productionDeviceCode = c.String(maxLength: 5, storeType: "nvarchar"),
                        IdScale = c.Int(nullable: false),
                        productionGroupCode = c.String(maxLength: 3, storeType: "nvarchar"),
                        productionNetWeight = c.Decimal(nullable: false, precision: 18, scale: 2),
                        productionTareWeight = c.Decimal(nullable: false, precision: 18, scale: 2),
                        productionGross = c.String(maxLength: 1, storeType: "nvarchar"),
                        productionGrossWeight = c.Decimal(nullable: false, precision: 18, scale: 2),
                        productionConci = c.String(maxLength: 2, storeType: "nvarchar"),
                        productionUnitCode = c.String(maxLength: 3, storeType: "nvarchar"),
                        productionSenasaCode = c.Short(nullable: false),
                        productionIsShow = c.Boolean(nullable: false),
                        productionState = c.Int(nullable: false),
                        productionTimestamp = c.DateTime(nullable: false, precision: 0),
                        productionPrinterIP = c.Decimal(nullable: false, precision: 18, scale: 2),
                        productionPointId = c.Int(nullable: false),
                        productionProrationedValue = c.Int(),
                        productionProrationedSenasaCode = c.Int(),
                        productionOldCode = c.Int(),
                    })
                .PrimaryKey(t => t.IdProduction);
            
            CreateTable(
                "Tracing.TrazOperations",
                c => new
                    {
                        IdTrazOperacion = c.Int(nullable: false, identity: true),
                        IdTraza = c.Short(nullable: false),
                        Operation = c.String(maxLength: 120, storeType: "nvarchar"),
                        Run = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.IdTrazOperacion);
            
            CreateTable(
                "dbo.Ubicaciones",
                c => new
                    {
                        IdUbicacion = c.Int(nullable: false, identity: true),
                        Name = c.String(maxLength: 100, storeType: "nvarchar"),
                        IsHidden = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.IdUbicacion);
            
        }
        
        public override void Down()
        {
            DropTable("dbo.Ubicaciones");
            DropTable("Tracing.TrazOperations");
            DropTable("Production.Productions");
            DropTable("Rewards.PackageRewardRules");
            DropTable("Packages.Packages");
            DropTable("Packages.PackagesOperations");
        }
    }
}
