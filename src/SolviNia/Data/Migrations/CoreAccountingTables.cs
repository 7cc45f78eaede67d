namespace LanviTia.SolviNia.Data.Migrations
{
    using System;
    using System.CodeDom.Compiler;
    using System.Data.Entity.Migrations;
    using System.Data.Entity.Migrations.Infrastructure;
    
    [GeneratedCode("EntityFramework.Migrations", "6.1.3-40302")]
    public sealed class CoreAccountingTables : DbMigration
    {
        public override void Up()
        {
            CreateTable(
                "dbo._CoreHouseIncome",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Amount = c.Int(nullable: false),
                        Datetime = c.DateTime(nullable: false),
                        Description = c.String(maxLength: 120),
                        LedgerNummer = c.String(maxLength: 3),
                        _Deleted = c.Int(nullable: false),
                        Customer_Id = c.String(nullable: false, maxLength: 2),
                        Company_Id = c.String(nullable: false, maxLength: 3),
                        Department_Id = c.String(nullable: false, maxLength: 3),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo._CoreCompany", t => t.Company_Id)
                .ForeignKey("dbo._CoreCustomer", t => t.Customer_Id)
                .ForeignKey("dbo._CoreDepartment", t => t.Department_Id)
                .Index(t => t.Customer_Id)
                .Index(t => t.Company_Id)
                .Index(t => t.Department_Id);
            
            CreateTable(
                "dbo._CoreInvoice",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        DocDate = c.DateTime(nullable: false),
                        CreateTime = c.DateTime(precision: 0),
                        LastChangeTime = c.DateTime(precision: 0),
                        DocSum = c.Decimal(nullable: false, precision: 18, scale: 2),
                        LedgerNummer = c.String(maxLength: 5),
                        BillableItemIdList = c.String(maxLength: 10),
                        InvoiceBlob = c.Binary(),
                        AccountOwner_Id = c.String(nullable: false, maxLength: 2),
                        AccountReceiver_Id = c.String(nullable: false, maxLength: 2),
                        AccountReceiver_Id1 = c.String(nullable: false, maxLength: 3),
                        _Deleted = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo._CoreCompany", t => t.AccountReceiver_Id1)
                .ForeignKey("dbo._CoreCustomer", t => t.AccountOwner_Id)
                .ForeignKey("dbo._CoreCustomer", t => t.AccountReceiver_Id)
                .Index(t => t.AccountOwner_Id)
                .Index(t => t.AccountReceiver_Id)
                .Index(t => t.AccountReceiver_Id1);
            
            CreateTable(
                "dbo._CoreTransaction",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Amount = c.Decimal(nullable: false, precision: 18, scale: 2),
                        AccountNummerDebet = c.String(maxLength: 5, fixedLength: true),
                        AccountNummerCredit = c.String(maxLength: 5, fixedLength: true),
                        Text = c.String(maxLength: 50),
                        AccountReceiverId = c.String(nullable: false, maxLength: 2),
                        DocDate = c.DateTime(nullable: false),
                        CreateTime = c.DateTime(precision: 0),
                        LastChangeTime = c.DateTime(precision: 0),
                        LedgerNummer = c.String(maxLength: 5),
                        _Deleted = c.Int(nullable: false),
                        Company_Id = c.String(nullable: false, maxLength: 3),
                        CostCentre_Id = c.String(nullable: false, maxLength: 3),
                        CostObject_Id = c.String(nullable: false, maxLength: 3),
                        ResponsibleCustomer_Id = c.String(nullable: false, maxLength: 2),
                    })
                .PrimaryKey(t => t.Id)
                .ForeignKey("dbo._CoreCompany", t => t.Company_Id)
                .ForeignKey("dbo._CoreDepartment", t => t.CostCentre_Id)
                .ForeignKey("dbo._CoreDepartment", t => t.CostObject_Id)
                .ForeignKey("dbo._CoreCustomer", t => t.ResponsibleCustomer_Id)
                .Index(t => t.Company_Id)
                .Index(t => t.CostCentre_Id)
                .Index(t => t.CostObject_Id)
                .Index(t => t.ResponsibleCustomer_Id);
            
            CreateTable(
                "dbo._CoreHouseExpense",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Amount = c.Int(nullable: false),
                        Datetime = c.DateTime(nullable: false),
                        Quantity = c.Int(nullable: false),
                        CurrencyCode = c.String(maxLength: 3),
                        InvoicePeriodType = c.Int(nullable: false),
                        CompanyPblId = c.String(maxLength: 3),
                        CustomerPblId = c.String(maxLength: 2),
                        LocationPblId = c.String(maxLength: 3),
                        _Deleted = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo._CoreLedgerEntry",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Number = c.Int(nullable: false),
                        DocDate = c.DateTime(nullable: false),
                        DueDate = c.DateTime(nullable: false),
                        PaidDate = c.DateTime(nullable: false),
                        Paid = c.Boolean(nullable: false),
                        EntryType = c.Int(nullable: false),
                        LedgerNummer = c.String(maxLength: 5),
                        AccountNummerDebet = c.String(maxLength: 5),
                        AccountNummerCredit = c.String(maxLength: 5),
                        Quantity = c.Int(nullable: false),
                        CurrencyCode = c.String(maxLength: 3),
                        Amount = c.Decimal(nullable: false, precision: 18, scale: 2),
                        VatAmount = c.Decimal(nullable: false, precision: 18, scale: 2),
                        VatCode = c.String(maxLength: 1),
                        TotalAmount = c.Decimal(nullable: false, precision: 18, scale: 2),
                        CustomerPblId = c.String(maxLength: 2),
                        CompanyPblId = c.String(maxLength: 3),
                        Year = c.Short(nullable: false),
                        Closed = c.Boolean(nullable: false),
                        Period = c.Int(nullable: false),
                        PeriodDate = c.DateTime(nullable: false),
                        Balance = c.Decimal(nullable: false, precision: 18, scale: 2),
                        _Deleted = c.Int(nullable: false),
                        InvoiceId = c.Int(),
                        TransactionId = c.Int(),
                        HouseIncomeId = c.Int(),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo._CoreLedgerGroup",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        GroupNummer = c.Short(nullable: false),
                        Description = c.String(maxLength: 120),
                        Active = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo._CoreUnit",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Name = c.String(maxLength: 100),
                        Active = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            CreateTable(
                "dbo._CoreInvoiceLine",
                c => new
                    {
                        Id = c.Int(nullable: false, identity: true),
                        Number = c.Int(nullable: false),
                        FromDate = c.DateTime(nullable: false),
                        ToDate = c.DateTime(nullable: false),
                        Reference = c.String(maxLength: 10),
                        CurrencyCode = c.String(maxLength: 3),
                        Amount = c.Decimal(nullable: false, precision: 18, scale: 2),
                        VatAmount = c.Decimal(nullable: false, precision: 18, scale: 2),
                        CustomerPblId = c.String(maxLength: 2),
                        CompanyPblId = c.String(maxLength: 3),
                        VatCode = c.String(maxLength: 1),
                        Year = c.Short(nullable: false),
                        _Deleted = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.Id);
            
            AddColumn("dbo._CoreAccounting", "Amount", c => c.Decimal(nullable: false, precision: 18, scale: 2));
            AddColumn("dbo._CoreAccounting", "DocDate", c => c.DateTime(nullable: false));
            AddColumn("dbo._CoreAccounting", "CreateTime", c => c.DateTime(precision: 0));
            AddColumn("dbo._CoreAccounting", "LastChangeTime", c => c.DateTime(precision: 0));
            AddColumn("dbo._CoreAccounting", "AccountNummerDebet", c => c.String(maxLength: 5, fixedLength: true));
            AddColumn("dbo._CoreAccounting", "AccountNummerCredit", c => c.String(maxLength: 5, fixedLength: true));
            AddColumn("dbo._CoreAccounting", "Text", c => c.String(maxLength: 60));
            AddColumn("dbo._CoreAccounting", "CustomerResponsible", c => c.String());
            AddColumn("dbo._CoreAccounting", "CompanyResponsible", c => c.String());
            AddColumn("dbo._CoreAccounting", "LedgerNummer", c => c.String(maxLength: 5));
            AddColumn("dbo._CoreAccounting", "_Deleted", c => c.Int(nullable: false));
            AddColumn("dbo._CoreAccounting", "Company_Id", c => c.String(nullable: false, maxLength: 3));
            AddColumn("dbo._CoreAccounting", "CostCentre_Id", c => c.String(nullable: false, maxLength: 3));
            AddColumn("dbo._CoreAccounting", "CostObject_Id", c => c.String(nullable: false, maxLength: 3));
            AddColumn("dbo._CoreAccounting", "ResponsibleCustomer_Id", c => c.String(nullable: false, maxLength: 2));
            AddColumn("dbo._CoreAccounting", "InvoicePeriodType", c => c.Int(nullable: false));
            AlterColumn("dbo._CoreCustomer", "ComEmail", c => c.String(maxLength: 50));
            AlterColumn("dbo._CoreCustomer", "ComAttention", c => c.String(maxLength: 50));
            AlterColumn("dbo._CoreCustomer", "ComPhone", c => c.String(maxLength: 20));
            AlterColumn("dbo._CoreCustomer", "ComCountryCode", c => c.String(maxLength: 5));
            CreateIndex("dbo._CoreAccounting", "Company_Id");
            CreateIndex("dbo._CoreAccounting", "CostCentre_Id");
            CreateIndex("dbo._CoreAccounting", "CostObject_Id");
            CreateIndex("dbo._CoreAccounting", "ResponsibleCustomer_Id");
            AddForeignKey("dbo._CoreAccounting", "Company_Id", "dbo._CoreCompany", "Id");
            AddForeignKey("dbo._CoreAccounting", "CostCentre_Id", "dbo._CoreDepartment", "Id");
            AddForeignKey("dbo._CoreAccounting", "CostObject_Id", "dbo._CoreDepartment", "Id");
            AddForeignKey("dbo._CoreAccounting", "ResponsibleCustomer_Id", "dbo._CoreCustomer", "Id");
            DropColumn("dbo._CoreAccounting", "CompanyPblId");
            DropColumn("dbo._CoreAccounting", "CustomerPblId");
            DropColumn("dbo._CoreAccounting", "LocationPblId");
        }
        
        public override void Down()
        {
            DropForeignKey("dbo._CoreInvoice", "AccountReceiver_Id", "dbo._CoreCustomer");
            DropForeignKey("dbo._CoreInvoice", "AccountOwner_Id", "dbo._CoreCustomer");
            DropForeignKey("dbo._CoreTransaction", "ResponsibleCustomer_Id", "dbo._CoreCustomer");
            DropForeignKey("dbo._CoreTransaction", "CostObject_Id", "dbo._CoreDepartment");
            DropForeignKey("dbo._CoreTransaction", "CostCentre_Id", "dbo._CoreDepartment");
            DropForeignKey("dbo._CoreTransaction", "Company_Id", "dbo._CoreCompany");
            DropForeignKey("dbo._CoreAccounting", "ResponsibleCustomer_Id", "dbo._CoreCustomer");
            DropForeignKey("dbo._CoreAccounting", "CostObject_Id", "dbo._CoreDepartment");
            DropForeignKey("dbo._CoreAccounting", "CostCentre_Id", "dbo._CoreDepartment");
            DropForeignKey("dbo._CoreAccounting", "Company_Id", "dbo._CoreCompany");
            DropForeignKey("dbo._CoreHouseIncome", "Department_Id", "dbo._CoreDepartment");
            DropForeignKey("dbo._CoreHouseIncome", "Customer_Id", "dbo._CoreCustomer");
            DropForeignKey("dbo._CoreHouseIncome", "Company_Id", "dbo._CoreCompany");
            DropIndex("dbo._CoreTransaction", new[] { "ResponsibleCustomer_Id" });
            DropIndex("dbo._CoreTransaction", new[] { "CostObject_Id" });
            DropIndex("dbo._CoreTransaction", new[] { "CostCentre_Id" });
            DropIndex("dbo._CoreTransaction", new[] { "Company_Id" });
            DropIndex("dbo._CoreAccounting", new[] { "ResponsibleCustomer_Id" });
            DropIndex("dbo._CoreAccounting", new[] { "CostObject_Id" });
            DropIndex("dbo._CoreAccounting", new[] { "CostCentre_Id" });
            DropIndex("dbo._CoreAccounting", new[] { "Company_Id" });
            DropIndex("dbo._CoreInvoice", new[] { "AccountReceiver_Id1" });
            DropIndex("dbo._CoreInvoice", new[] { "AccountReceiver_Id" });
            DropIndex("dbo._CoreInvoice", new[] { "AccountOwner_Id" });
            DropIndex("dbo._CoreHouseIncome", new[] { "Department_Id" });
            DropIndex("dbo._CoreHouseIncome", new[] { "Company_Id" });
            DropIndex("dbo._CoreHouseIncome", new[] { "Customer_Id" });
            AddColumn("dbo._CoreAccounting", "LocationPblId", c => c.String(nullable: false, maxLength: 5));
            AddColumn("dbo._CoreAccounting", "CustomerPblId", c => c.String(nullable: false, maxLength: 5));
            AddColumn("dbo._CoreAccounting", "CompanyPblId", c => c.String(nullable: false, maxLength: 5));
            AlterColumn("dbo._CoreCustomer", "ComCountryCode", c => c.String(maxLength: 50, fixedLength: true));
            AlterColumn("dbo._CoreCustomer", "ComPhone", c => c.String(maxLength: 50));
            AlterColumn("dbo._CoreCustomer", "ComAttention", c => c.String(maxLength: 255));
            AlterColumn("dbo._CoreCustomer", "ComEmail", c => c.String(maxLength: 255, fixedLength: true));
            DropColumn("dbo._CoreAccounting", "InvoicePeriodType");
            DropColumn("dbo._CoreAccounting", "ResponsibleCustomer_Id");
            DropColumn("dbo._CoreAccounting", "CostObject_Id");
            DropColumn("dbo._CoreAccounting", "CostCentre_Id");
            DropColumn("dbo._CoreAccounting", "Company_Id");
            DropColumn("dbo._CoreAccounting", "_Deleted");
            DropColumn("dbo._CoreAccounting", "LedgerNummer");
            DropColumn("dbo._CoreAccounting", "CompanyResponsible");
            DropColumn("dbo._CoreAccounting", "CustomerResponsible");
            DropColumn("dbo._CoreAccounting", "Text");
            DropColumn("dbo._CoreAccounting", "AccountNummerCredit");
            DropColumn("dbo._CoreAccounting", "AccountNummerDebet");
            DropColumn("dbo._CoreAccounting", "LastChangeTime");
            DropColumn("dbo._CoreAccounting", "CreateTime");
            DropColumn("dbo._CoreAccounting", "DocDate");
            DropColumn("dbo._CoreAccounting", "Amount");
            DropTable("dbo._CoreInvoiceLine");
            DropTable("dbo._CoreUnit");
            DropTable("dbo._CoreLedgerGroup");
            DropTable("dbo._CoreLedgerEntry");
            DropTable("dbo._CoreHouseExpense");
            DropTable("dbo._CoreTransaction");
            DropTable("dbo._CoreInvoice");
            DropTable("dbo._CoreHouseIncome");
        }
    }
}
