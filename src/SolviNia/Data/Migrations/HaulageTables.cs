/*
 * Defines the schema step that builds 21 tables of a haulage and customer database through the
 * Entity Framework 6 migrations API, and can tear them down again. Up declares each table's
 * columns, its primary key, the foreign keys to lookup tables and the non-unique indexes on the
 * referencing columns. Down undoes this in three phases: the 11 foreign keys first, then the 13
 * named indexes, then the tables in reverse order of creation. Any table, key or index added to Up
 * needs a matching removal in Down, or rolling back leaves objects behind or fails on a
 * constraint.
 */
namespace LanviTia.SolviNia.Data.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    /// <summary>
    /// The migrations runner calls Up when the database moves forward past this step and Down when
    /// it moves back to an earlier target.
    /// </summary>
    public class HaulageTables : DbMigration
    {
        /// <summary>
        /// Each CreateTable call queues a create operation. The chained PrimaryKey, ForeignKey and
        /// Index calls attach their operations to that table. A string column with unicode: false
        /// maps to varchar, or char when fixedLength is true, where the default would be nvarchar.
        /// Columns with no nullable argument accept NULL, apart from key columns.
        /// </summary>
        public override void Up()
        {
            // The three-part key allows a driver and username pair to be linked to many jobs, but
            // each exact triple only once. The primary key is clustered by default, so rows are
            // ordered by DRIVER_ID, then USERNAME, then JOB_NO. The two indexes named FK_ are
            // plain indexes; no foreign key constraint is declared for this table here.
            CreateTable(
                "dbo.DRIVER_ASSIGNMENT",
                c => new
                    {
                        DRIVER_ID = c.Int(nullable: false),
                        USERNAME = c.String(nullable: false, maxLength: 10, unicode: false),
                        JOB_NO = c.String(nullable: false, maxLength: 5, unicode: false),
                    })
                .PrimaryKey(t => new { t.DRIVER_ID, t.USERNAME, t.JOB_NO })
                .Index(t => new { t.DRIVER_ID, t.USERNAME }, name: "FK_DRIVER_ASSIGNMENT_1")
                .Index(t => t.JOB_NO, name: "FK_DRIVER_ASSIGNMENT_2");
            
            // Customer master row keyed by CUST_CODE. ARREAR_AMOUNT, CREDIT_LIMIT and BLACK_LIST
            // are non-null, so an insert must give them a value, even 0.00 or false. Decimal(18,
            // 2) holds 16 digits before the point and 2 after, for example 1234567890123456.78.
            // Fixed-length char columns pad short values with spaces: "MR" in TITLE reads back as
            // "MR" plus two spaces.
            CreateTable(
                "dbo.CUST",
                c => new
                    {
                        CUST_CODE = c.String(nullable: false, unicode: false),
                        CUSTNAME = c.String(unicode: false),
                        ADDRESS = c.String(unicode: false),
                        RECORD_ID = c.String(unicode: false),
                        ID_TYPE_ID = c.String(unicode: false),
                        MOBILE = c.String(unicode: false),
                        TELEPHONE = c.String(unicode: false),
                        ALTERNATIVE_NUMBER = c.String(unicode: false),
                        EMAILADD = c.String(unicode: false),
                        TITLE = c.String(unicode: false, fixedLength: true, maxLength: 4),
                        SALUTATION = c.String(unicode: false, fixedLength: true, maxLength: 30),
                        DOB = c.DateTime(),
                        COMPANY = c.String(unicode: false),
                        NRIC_FIN = c.String(unicode: false),
                        NRIC_DATE = c.DateTime(),
                        PASSPORT_NO = c.String(unicode: false),
                        PASSPORT_DATE = c.DateTime(),
                        PASSPORT_COUNTRY = c.String(unicode: false),
                        AREA = c.String(unicode: false),
                        MOVING_FROM = c.String(unicode: false),
                        MOVE_TO = c.String(unicode: false),
                        REGION_ID = c.String(unicode: false),
                        POSTAL_CODE = c.String(unicode: false),
                        OFFICE_ADDRESS = c.String(unicode: false),
                        OFFICE_TEL = c.String(unicode: false),
                        EMPLOYMENT_STATUS_ID = c.String(unicode: false),
                        OCCUPATION_ID = c.String(unicode: false),
                        REMARK_SLA = c.String(unicode: false),
                        ALT_CONTACT_PERSON = c.String(unicode: false, fixedLength: true, maxLength: 60),
                        ALT_CONTACT_RELATIONSHIP = c.String(unicode: false),
                        CONTACT_NUMBER = c.String(unicode: false, fixedLength: true, maxLength: 10),
                        ALT_CONTACT_ADDRESS = c.String(unicode: false, fixedLength: true, maxLength: 60),
                        ARREAR_AMOUNT = c.Decimal(nullable: false, precision: 18, scale: 2),
                        CREDIT_TERM = c.String(unicode: false, fixedLength: true, maxLength: 60),
                        CREDIT_LIMIT = c.Decimal(nullable: false, precision: 18, scale: 2),
                        CREDIT_STATUS = c.String(unicode: false, fixedLength: true, maxLength: 30),
                        DEBTOR_ACCOUNT = c.String(unicode: false),
                        BLACK_LIST = c.Boolean(nullable: false),
                        MAILING_ADDRESS = c.String(unicode: false, fixedLength: true, maxLength: 60),
                        ID_TYPE = c.String(unicode: false, fixedLength: true, maxLength: 10),
                        ID_PRESTIGE_NO = c.String(unicode: false, fixedLength: true, maxLength: 15),
                        ID_EXPIRY_DATE = c.String(unicode: false, fixedLength: true, maxLength: 10),
                        NATIONALITY = c.String(unicode: false, fixedLength: true, maxLength: 15),
                        BLACK_LIST_REMARK = c.String(unicode: false),
                    })
                .PrimaryKey(t => t.CUST_CODE)
                .ForeignKey("dbo.CUSTOMER_TYPES", t => t.ID_TYPE_ID)
                .ForeignKey("dbo.EMPLOYMENT_STATUS", t => t.EMPLOYMENT_STATUS_ID)
                .ForeignKey("dbo.JMASTER", t => t.OCCUPATION_ID)
                .ForeignKey("dbo.REGION", t => t.REGION_ID)
                .Index(t => t.ID_TYPE_ID, name: "FK_CUST_CUSTOMER_TYPES")
                .Index(t => t.REGION_ID, name: "FK_CUST_REGION")
                .Index(t => t.EMPLOYMENT_STATUS_ID, name: "FK_CUST_EMPLOYMENT")
                .Index(t => t.OCCUPATION_ID, name: "FK_CUST_OCCUPATION");
            
            // Lookup table referenced by CUST.ID_TYPE_ID. Its key is at most 4 characters.
            CreateTable(
                "dbo.CUSTOMER_TYPES",
                c => new
                    {
                        CUSTOMER_TYPES_ID = c.String(nullable: false, maxLength: 4, unicode: false),
                        TYPE_DESC = c.String(unicode: false, fixedLength: true, maxLength: 30),
                    })
                .PrimaryKey(t => t.CUSTOMER_TYPES_ID);
            
            // Lookup table referenced by CUST.EMPLOYMENT_STATUS_ID. It has two description columns
            // of different fixed widths, 30 and 50.
            CreateTable(
                "dbo.EMPLOYMENT_STATUS",
                c => new
                    {
                        EMPLOYMENT_STATUS_ID = c.String(nullable: false, maxLength: 4, unicode: false),
                        DESCRIPTION = c.String(unicode: false, fixedLength: true, maxLength: 30),
                        EMPLOYMENT_STATUS_DESCRIPTION = c.String(unicode: false, fixedLength: true, maxLength: 50),
                    })
                .PrimaryKey(t => t.EMPLOYMENT_STATUS_ID);
            
            // Referenced by CUST.OCCUPATION_ID. None of its columns set unicode: false, so they
            // take the provider's Unicode types (nvarchar and nchar), unlike most tables here.
            CreateTable(
                "dbo.JMASTER",
                c => new
                    {
                        JCODE = c.String(nullable: false, maxLength: 10),
                        JMAIN = c.String(maxLength: 2, fixedLength: true),
                        JSUB = c.String(maxLength: 3, fixedLength: true),
                        JDESC = c.String(maxLength: 40, fixedLength: true),
                        STATUS = c.String(maxLength: 1, fixedLength: true),
                    })
                .PrimaryKey(t => t.JCODE);
            
            // Region codes of at most 2 characters. CUST, JROUND, TRUCK_ALLOCATION and ASSET all
            // hold foreign keys into this table. Because none of those keys cascade, a region
            // cannot be deleted while any of those rows still refer to it.
            CreateTable(
                "dbo.REGION",
                c => new
                    {
                        REGION_ID = c.String(nullable: false, maxLength: 2, unicode: false),
                        REGION_DESC = c.String(unicode: false, fixedLength: true, maxLength: 50),
                        COS_REGION_ID = c.String(unicode: false, fixedLength: true, maxLength: 2),
                        SEGMENT = c.String(unicode: false, fixedLength: true, maxLength: 10),
                    })
                .PrimaryKey(t => t.REGION_ID);
            
            // ROUND is a 2-character fixed-length key, so a one-character code is stored padded
            // with a trailing space. Each round code appears at most once. TRUCK_ROUND references
            // this table through its ROUND column.
            CreateTable(
                "dbo.JROUND",
                c => new
                    {
                        ROUND = c.String(nullable: false, maxLength: 2, fixedLength: true),
                        TRUCK_PLATE = c.String(maxLength: 15, fixedLength: true),
                        JOB_DATE = c.DateTime(),
                        STATUS = c.String(maxLength: 1, fixedLength: true),
                        REGION_ID = c.String(unicode: false),
                    })
                .PrimaryKey(t => t.ROUND)
                .ForeignKey("dbo.REGION", t => t.REGION_ID)
                .Index(t => t.REGION_ID, name: "FK_JROUND_RELATIONSHIPS_REGION");
            
            // The composite key lets the same PLATE_NO appear once per region. The same plate in
            // two regions gives two rows. Only REGION_ID carries a foreign key; PLATE_NO is not
            // tied to ASSET here.
            CreateTable(
                "dbo.TRUCK_ALLOCATION",
                c => new
                    {
                        REGION_ID = c.String(nullable: false, unicode: false),
                        PLATE_NO = c.String(nullable: false, unicode: false),
                        STATUS = c.String(unicode: false),
                        PRIMARY_DRIVER = c.String(unicode: false),
                        SECONDARY_DRIVER = c.String(unicode: false),
                        REMARK = c.String(unicode: false),
                    })
                .PrimaryKey(t => new { t.REGION_ID, t.PLATE_NO })
                .ForeignKey("dbo.REGION", t => t.REGION_ID)
                .Index(t => t.REGION_ID, name: "FK_TRUCK_ALLOCATION_RELATIONSHIPS_REGION");
            
            // Vehicle row keyed by PLATE_NO, which is at most 15 characters. QTY_CAPACITY, COST,
            // COST2, both flags and LICENSE_EXPIRY_DATE are non-null, so every insert must supply
            // them. DRIVER_ID is a nullable int, so an asset may have no driver.
            // TRUCK_ROUND.TRUCK_ID refers to this key.
            CreateTable(
                "dbo.ASSET",
                c => new
                    {
                        PLATE_NO = c.String(nullable: false, maxLength: 15, unicode: false),
                        MODEL = c.String(maxLength: 30, fixedLength: true),
                        QTY_CAPACITY = c.Int(nullable: false),
                        DRIVER_ID = c.Int(),
                        ASSET_TYPE_ID = c.String(unicode: false),
                        REMARKS = c.String(unicode: false),
                        COST = c.Decimal(nullable: false, precision: 18, scale: 2),
                        COST2 = c.Decimal(nullable: false, precision: 18, scale: 2),
                        COS_AVAILABLE = c.Boolean(nullable: false),
                        LICENSE_EXPIRY_DATE = c.DateTime(nullable: false),
                        REGION_ID = c.String(unicode: false),
                        ACTIVE = c.Boolean(nullable: false),
                    })
                .PrimaryKey(t => t.PLATE_NO)
                .ForeignKey("dbo.ASSET_TYPE", t => t.ASSET_TYPE_ID)
                .ForeignKey("dbo.REGION", t => t.REGION_ID)
                .Index(t => t.ASSET_TYPE_ID, name: "FK_ASSET_RELATIONSHIPS_ASSET_TY")
                .Index(t => t.REGION_ID, name: "FK_ASSET_RELATIONSHIPS_REGION");
            
            // Referenced by ASSET.ASSET_TYPE_ID. QTY_REF and COST_REF are non-null numbers stored
            // for each type.
            CreateTable(
                "dbo.ASSET_TYPE",
                c => new
                    {
                        ASSET_TYPE_ID = c.String(nullable: false, maxLength: 2, unicode: false),
                        DESCRIPTION = c.String(unicode: false),
                        QTY_REF = c.Int(nullable: false),
                        COST_REF = c.Decimal(nullable: false, precision: 18, scale: 2),
                    })
                .PrimaryKey(t => t.ASSET_TYPE_ID);
            
            // Each (PASSWD_ACCESS, MENUID_ACCESS) pair may appear once. MENUID_ACCESS is a
            // smallint, limited to -32768 through 32767. DATETIME_CREATE is required, while the
            // update-audit columns stay NULL until set.
            CreateTable(
                "dbo.ACCESSLIST",
                c => new
                    {
                        PASSWD_ACCESS = c.String(nullable: false, maxLength: 60, unicode: false),
                        MENUID_ACCESS = c.Short(nullable: false),
                        USR_CREATE = c.String(unicode: false, fixedLength: true, maxLength: 60),
                        DATETIME_CREATE = c.DateTime(nullable: false),
                        CREATE_SYSTEM_NAME = c.String(unicode: false, fixedLength: true, maxLength: 100),
                        USR_UPDATE = c.String(unicode: false, fixedLength: true, maxLength: 60),
                        DATETIME_UPDATE = c.DateTime(),
                        UPDATE_SYSTEM_NAME = c.String(unicode: false, fixedLength: true, maxLength: 100),
                    })
                .PrimaryKey(t => new { t.PASSWD_ACCESS, t.MENUID_ACCESS });
            
            // Has no foreign keys. CUSTTYPE and GSTID are non-null fixed-length columns, so a row
            // must give them a value, which is padded with spaces to 10 and 20 characters.
            // ADDRESS, CUSTTYPE and GSTID omit unicode: false and so use Unicode types, unlike the
            // other text columns.
            CreateTable(
                "dbo.ARCUST",
                c => new
                    {
                        CUST_CODE = c.String(nullable: false, maxLength: 10, unicode: false),
                        CUSTNAME = c.String(unicode: false, fixedLength: true, maxLength: 60),
                        ADDRESS = c.String(maxLength: 40, fixedLength: true),
                        TELEPHONE = c.String(unicode: false, fixedLength: true, maxLength: 20),
                        MOBILE = c.String(unicode: false, fixedLength: true, maxLength: 20),
                        MCODE = c.String(unicode: false, fixedLength: true, maxLength: 1),
                        COMPANY = c.String(unicode: false, fixedLength: true, maxLength: 30),
                        CUSTTYPE = c.String(nullable: false, maxLength: 10, fixedLength: true),
                        CONTACT = c.String(unicode: false, fixedLength: true, maxLength: 60),
                        RANK = c.String(unicode: false, fixedLength: true, maxLength: 20),
                        EMAIL = c.String(unicode: false, fixedLength: true, maxLength: 40),
                        REMARK = c.String(unicode: false),
                        REMARK1 = c.String(unicode: false),
                        REMARK2 = c.String(unicode: false),
                        TITLE = c.String(unicode: false, fixedLength: true, maxLength: 4),
                        INTROCUST = c.String(unicode: false, fixedLength: true, maxLength: 60),
                        INTROSALES = c.String(unicode: false, fixedLength: true, maxLength: 60),
                        INTRODATE = c.DateTime(),
                        LASTTOUCH = c.DateTime(),
                        USR_CHGED = c.String(unicode: false, fixedLength: true, maxLength: 60),
                        DATE_CHGED = c.DateTime(),
                        USR_CREATED = c.String(unicode: false, fixedLength: true, maxLength: 60),
                        DATE_CREATED = c.DateTime(),
                        GSTID = c.String(nullable: false, maxLength: 20, fixedLength: true),
                        CUSTGRP = c.String(unicode: false, fixedLength: true, maxLength: 15),
                    })
                .PrimaryKey(t => t.CUST_CODE);
            
            // Keyed on CUST_CODE alone, which allows at most one extras row per customer code. It
            // declares no foreign key to CUST, so the database does not check that the customer
            // exists.
            CreateTable(
                "dbo.CUST_EXTRAS",
                c => new
                    {
                        CUST_CODE = c.String(nullable: false, unicode: false),
                        NRIC = c.String(unicode: false),
                        PASS_NO = c.String(unicode: false),
                        COUNTRY = c.String(unicode: false),
                        AREA = c.String(unicode: false),
                        DOB = c.DateTime(),
                        ISSUING_DATE = c.DateTime(),
                        EXPIRY_DATE = c.DateTime(),
                        ISSUE_COUNTRY = c.String(unicode: false),
                        PASSPORT_ISSUING_COUNTRY = c.String(unicode: false),
                    })
                .PrimaryKey(t => t.CUST_CODE);
            
            // One row per 5-character JOBNO. VEHICLE_TYPE is required; the other columns may be
            // NULL.
            CreateTable(
                "dbo.HAUL_XTRA",
                c => new
                    {
                        JOBNO = c.String(nullable: false, maxLength: 5, unicode: false),
                        VEHICLE_TYPE = c.String(nullable: false, unicode: false),
                        IMPORTANT = c.String(unicode: false),
                        LOCATION = c.String(unicode: false),
                        COS_BRANCH = c.String(unicode: false),
                    })
                .PrimaryKey(t => t.JOBNO);
            
            // Keyed by RECEIPTNO. INVNO and JOBNO are required and are up to 10 characters wide.
            // Each of the three commission amounts is non-null decimal(18, 2), so it needs a value
            // such as 0.00 even when its person column is empty.
            CreateTable(
                "dbo.RECEIPT",
                c => new
                    {
                        RECEIPTNO = c.String(nullable: false, maxLength: 10, unicode: false),
                        INVNO = c.String(nullable: false, maxLength: 10, unicode: false),
                        JOBNO = c.String(nullable: false, maxLength: 10, unicode: false),
                        QUOTNO = c.String(maxLength: 10, unicode: false),
                        RECEIPT_DATE = c.DateTime(nullable: false),
                        CUSTCODE = c.String(unicode: false),
                        CUSTNAME = c.String(unicode: false),
                        COMISION1_PERSON = c.String(unicode: false, fixedLength: true, maxLength: 60),
                        COMISION1_AMT = c.Decimal(nullable: false, precision: 18, scale: 2),
                        COMISION2_PERSON = c.String(unicode: false, fixedLength: true, maxLength: 60),
                        COMISION2_AMT = c.Decimal(nullable: false, precision: 18, scale: 2),
                        COMISION3_PERSON = c.String(unicode: false, fixedLength: true, maxLength: 60),
                        COMISION3_AMT = c.Decimal(nullable: false, precision: 18, scale: 2),
                    })
                .PrimaryKey(t => t.RECEIPTNO);
            
            // One row per 2-character fixed-length ROUND code. No foreign keys are declared, so
            // its PLATE_NO and driver columns are not checked against other tables.
            CreateTable(
                "dbo.ROUND_ALLOCATION",
                c => new
                    {
                        ROUND = c.String(nullable: false, maxLength: 2, fixedLength: true),
                        STATUS = c.String(unicode: false),
                        ROUND_DATE = c.DateTime(),
                        ROUND_DESCRIPTION = c.String(unicode: false),
                        PLATE_NO = c.String(unicode: false),
                        PRIMARY_DRIVER = c.String(unicode: false),
                        SECONDARY_DRIVER = c.String(unicode: false),
                        REMARK = c.String(unicode: false),
                    })
                .PrimaryKey(t => t.ROUND);
            
            // Pairs a round code with driver ids. The composite key lets a round have many
            // drivers, but each driver only once per round.
            CreateTable(
                "dbo.ROUND_ALLOCATION_DRIVER",
                c => new
                    {
                        ROUND = c.String(nullable: false, maxLength: 2, unicode: false),
                        DRIVER_ID = c.Int(nullable: false),
                    })
                .PrimaryKey(t => new { t.ROUND, t.DRIVER_ID });
            
            // Keyed on (JOBNO, STATUS), so a job can hold one row for each single-character status
            // code. For example, a job with codes A and B has two rows, and a second A row is
            // rejected. The foreign key ties JOBNO to SHAUL.JOBNO without cascade, so a job that
            // still has status rows cannot be deleted.
            CreateTable(
                "dbo.STATUS_EXTRAS",
                c => new
                    {
                        JOBNO = c.String(nullable: false, maxLength: 5, unicode: false),
                        STATUS = c.String(nullable: false, maxLength: 1, unicode: false),
                        ROUTE = c.String(unicode: false),
                        REMARK = c.String(unicode: false),
                        REF_NO = c.String(unicode: false),
                        CONNOTE = c.String(unicode: false),
                        TRIPSHEET_NO = c.String(unicode: false),
                        REASON = c.String(unicode: false),
                        SCHEDULE_DATE = c.DateTime(),
                    })
                .PrimaryKey(t => new { t.JOBNO, t.STATUS })
                .ForeignKey("dbo.SHAUL", t => t.JOBNO)
                .Index(t => t.JOBNO, name: "FK_STATUS__STATUS_EX_SHAUL");
            
            // Job header keyed by 5-character JOBNO, which STATUS_EXTRAS refers to. WEIGHT is
            // decimal(12, 3): nine digits before the point and three after, for example
            // 123456789.123. BOXES and PRIORITY are smallints. ORDDATE and REQDELIVERYDATE are
            // required, while POD_RECV, DELIVERDATE and DELIVERED_TIME start NULL. CONNECTED_JOB
            // is non-null, so a job without a linked job must still store a value.
            CreateTable(
                "dbo.SHAUL",
                c => new
                    {
                        JOBNO = c.String(nullable: false, maxLength: 5, unicode: false),
                        ORDDATE = c.DateTime(nullable: false),
                        PRIORITY = c.Short(nullable: false),
                        POD_RECV = c.DateTime(),
                        INVNO = c.String(nullable: false, maxLength: 10, unicode: false),
                        PLATE_NO = c.String(unicode: false),
                        CUSTCODE = c.String(nullable: false, unicode: false),
                        STATUS = c.String(nullable: false, maxLength: 1, unicode: false),
                        VIP = c.String(nullable: false, maxLength: 1, unicode: false),
                        SHIPPERCODE = c.String(nullable: false, unicode: false),
                        CONSIGNEECODE = c.String(nullable: false, unicode: false),
                        SHIPPERADDR = c.String(unicode: false),
                        DELADDR = c.String(unicode: false),
                        BOXES = c.Short(nullable: false),
                        WEIGHT = c.Decimal(nullable: false, precision: 12, scale: 3),
                        REMARK = c.String(unicode: false),
                        DELIVERY_INSTRUCTIONS = c.String(unicode: false),
                        INSURANCECLASS = c.String(unicode: false, maxLength: 1),
                        INSURANCEAMT = c.Decimal(nullable: false, precision: 18, scale: 2),
                        DELIVERDATE = c.DateTime(),
                        REQDELIVERYDATE = c.DateTime(nullable: false),
                        PAYABLEBY = c.String(nullable: false, maxLength: 1, unicode: false),
                        DELIVERY_MODE_ID = c.String(unicode: false),
                        SIGNEDBY = c.String(unicode: false, maxLength: 20),
                        DELIVEREDBY = c.String(unicode: false, maxLength: 10),
                        COS_BRANCH = c.String(unicode: false),
                        CONNECTED_JOB = c.String(nullable: false, maxLength: 5),
                        COS_CUSTOM_CODE = c.String(unicode: false),
                        DELIVERED_TIME = c.DateTime(),
                        SIGNED_NRIC = c.String(unicode: false, maxLength: 20),
                    })
                .PrimaryKey(t => t.JOBNO);
            
            // Links rounds to trucks. The composite key allows a truck in many rounds, but only
            // once per round. TRUCK_ID references ASSET.PLATE_NO and ROUND references
            // JROUND.ROUND, with no cascade. Both referenced rows must exist before a link is
            // inserted, and neither can be deleted while the link remains.
            CreateTable(
                "dbo.TRUCK_ROUND",
                c => new
                    {
                        ROUND = c.String(nullable: false, maxLength: 2, unicode: false),
                        TRUCK_ID = c.String(nullable: false, maxLength: 15, unicode: false),
                    })
                .PrimaryKey(t => new { t.ROUND, t.TRUCK_ID })
                .ForeignKey("dbo.ASSET", t => t.TRUCK_ID)
                .ForeignKey("dbo.JROUND", t => t.ROUND)
                .Index(t => t.TRUCK_ID, name: "FK_TRUCK_RO_TRUCK_ALL_ASSET")
                .Index(t => t.ROUND, name: "FK_TRUCK_RO_TRUCK_ROU_JROUND");
            
            // Keyed on JOBNO alone, so each job can hold at most one row here. It has no foreign
            // keys.
            CreateTable(
                "dbo.IMAGE_INFOS",
                c => new
                    {
                        JOBNO = c.String(nullable: false, unicode: false),
                        GTS_ID = c.String(unicode: false),
                        NAME = c.String(unicode: false),
                        COS = c.String(unicode: false),
                        FILENAME = c.String(unicode: false),
                        VIEW = c.String(unicode: false),
                        TYPE = c.String(unicode: false),
                    })
                .PrimaryKey(t => t.JOBNO);
            
        }
        
        /// <summary>
        /// Runs when migrating below this step. Each of the 11 foreign keys, 13 indexes and 21
        /// tables created in Up is removed here. The phases must stay in order: tables that others
        /// reference, such as REGION or ASSET, can only be dropped after the constraints pointing
        /// at them are gone.
        /// </summary>
        public override void Down()
        {
            // DropForeignKey is given the dependent table, column and principal table, and
            // rebuilds the same default constraint name that the unnamed ForeignKey calls in Up
            // produced. A key given an explicit name in Up would need that name here as well.
            DropForeignKey("dbo.CUST", "REGION_ID", "dbo.REGION");
            DropForeignKey("dbo.TRUCK_ROUND", "ROUND", "dbo.JROUND");
            DropForeignKey("dbo.TRUCK_ROUND", "TRUCK_ID", "dbo.ASSET");
            DropForeignKey("dbo.STATUS_EXTRAS", "JOBNO", "dbo.SHAUL");
            DropForeignKey("dbo.JROUND", "REGION_ID", "dbo.REGION");
            DropForeignKey("dbo.TRUCK_ALLOCATION", "REGION_ID", "dbo.REGION");
            DropForeignKey("dbo.ASSET", "REGION_ID", "dbo.REGION");
            DropForeignKey("dbo.ASSET", "ASSET_TYPE_ID", "dbo.ASSET_TYPE");
            DropForeignKey("dbo.CUST", "OCCUPATION_ID", "dbo.JMASTER");
            DropForeignKey("dbo.CUST", "EMPLOYMENT_STATUS_ID", "dbo.EMPLOYMENT_STATUS");
            DropForeignKey("dbo.CUST", "ID_TYPE_ID", "dbo.CUSTOMER_TYPES");
            // Indexes are dropped by the explicit names given in Up. A renamed index in Up needs
            // the same rename here, or this step fails.
            DropIndex("dbo.TRUCK_ROUND", "FK_TRUCK_RO_TRUCK_ROU_JROUND");
            DropIndex("dbo.TRUCK_ROUND", "FK_TRUCK_RO_TRUCK_ALL_ASSET");
            DropIndex("dbo.STATUS_EXTRAS", "FK_STATUS__STATUS_EX_SHAUL");
            DropIndex("dbo.TRUCK_ALLOCATION", "FK_TRUCK_ALLOCATION_RELATIONSHIPS_REGION");
            DropIndex("dbo.ASSET", "FK_ASSET_RELATIONSHIPS_REGION");
            DropIndex("dbo.ASSET", "FK_ASSET_RELATIONSHIPS_ASSET_TY");
            DropIndex("dbo.JROUND", "FK_JROUND_RELATIONSHIPS_REGION");
            DropIndex("dbo.CUST", "FK_CUST_OCCUPATION");
            DropIndex("dbo.CUST", "FK_CUST_EMPLOYMENT");
            DropIndex("dbo.CUST", "FK_CUST_REGION");
            DropIndex("dbo.CUST", "FK_CUST_CUSTOMER_TYPES");
            DropIndex("dbo.DRIVER_ASSIGNMENT", "FK_DRIVER_ASSIGNMENT_2");
            DropIndex("dbo.DRIVER_ASSIGNMENT", "FK_DRIVER_ASSIGNMENT_1");
            // Tables are dropped in reverse order of creation. All foreign keys are already gone
            // by this point, so no drop is blocked by a reference.
            DropTable("dbo.IMAGE_INFOS");
            DropTable("dbo.TRUCK_ROUND");
            DropTable("dbo.SHAUL");
            DropTable("dbo.STATUS_EXTRAS");
            DropTable("dbo.ROUND_ALLOCATION_DRIVER");
            DropTable("dbo.ROUND_ALLOCATION");
            DropTable("dbo.RECEIPT");
            DropTable("dbo.HAUL_XTRA");
            DropTable("dbo.CUST_EXTRAS");
            DropTable("dbo.ARCUST");
            DropTable("dbo.ACCESSLIST");
            DropTable("dbo.ASSET_TYPE");
            DropTable("dbo.ASSET");
            DropTable("dbo.TRUCK_ALLOCATION");
            DropTable("dbo.JROUND");
            // REGION is dropped only after JROUND, TRUCK_ALLOCATION and ASSET. Its foreign keys
            // from those tables and from CUST were removed above.
            DropTable("dbo.REGION");
            DropTable("dbo.JMASTER");
            DropTable("dbo.EMPLOYMENT_STATUS");
            DropTable("dbo.CUSTOMER_TYPES");
            DropTable("dbo.CUST");
            // DRIVER_ASSIGNMENT was the first table created, so it is the last one dropped. Once
            // this runs, no table from Up remains.
            DropTable("dbo.DRIVER_ASSIGNMENT");
        }
    }
}
