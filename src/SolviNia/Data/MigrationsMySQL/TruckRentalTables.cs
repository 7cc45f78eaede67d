/*
 * Schema migration whose Up makes one CreateTable call each for branch, company, driver,
 * transactions and truck. Rows relate only by equal text values: driver.branch_Id, truck.branch_Id
 * and transactions.branch_Id pair with branch.branch_Id; driver.truck_Id and transactions.truck_Id
 * pair with truck.truck_Id; and transactions.driver_ID pairs with driver.driver_Id. Each table's
 * own int id is its primary key. Money, speed and distance are decimals with two places,
 * coordinates have six, and each status is a non-null short.
 */
using System.Data.Entity.Migrations;
    
    namespace LanviTia.SolviNia.Data.MigrationsMySQL
    {
        /// <summary>
        /// As a DbMigration, the CreateTable calls in Up only record operations. When the migration
        /// is applied, the MySQL SQL generator registered in the migrations configuration turns
        /// them into statements.
        /// </summary>
        public class TruckRentalTables : DbMigration
        {
            /// <summary>
            /// Up creates five tables in the solvinia schema, each keyed by an auto-increment int
            /// id. Text ids such as branch_Id, company_Id and truck_Id are plain columns with no
            /// foreign keys, so the database does not enforce links between tables.
            /// </summary>
            public override void Up()
            {
                // Coordinates are decimal(18,6), so a latitude of 14.5995, for example, is kept
                // as it is.
                CreateTable(
                    "solvinia.branch",
                    c => new
                        {
                            id = c.Int(nullable: false, identity: true),
                            branch_Id = c.String(maxLength: 10, unicode: true),
                            company_Id = c.String(maxLength: 10, unicode: true),
                            branch_Name = c.String(maxLength: 3, unicode: true),
                            branch_Address = c.String(maxLength: 3, unicode: true),
                            latitude = c.Decimal(nullable: false, precision: 18, scale: 6),
                            longitude = c.Decimal(nullable: false, precision: 18, scale: 6),
                            branch_ContactPerson = c.String(maxLength: 2, unicode: true),
                            branch_ContactNum = c.String(maxLength: 3, unicode: true),
                            branch_EmailAdd = c.String(maxLength: 60, unicode: true),
                            branch_Status = c.Short(nullable: false),
                            createdby = c.Int(nullable: false),
                        })
                    .PrimaryKey(t => t.id);
                
                // company_Id allows 10 characters here and in branch.company_Id.
                CreateTable(
                    "solvinia.company",
                    c => new
                        {
                            id = c.Int(nullable: false, identity: true),
                            company_Id = c.String(maxLength: 10, unicode: true),
                            company_Details = c.String(maxLength: 5, unicode: true),
                            createdby = c.Int(nullable: false),
                        })
                    .PrimaryKey(t => t.id);
                
                // driver_FN and driver_LN set no maxLength and use unicode: false, so the
                // provider's default unbounded string type applies to them. The other text columns
                // here are unicode and length-capped. A driver row ties to a truck only when its
                // truck_Id text equals that truck's truck_Id, for example both "T001".
                CreateTable(
                    "solvinia.driver",
                    c => new
                        {
                            id = c.Int(nullable: false, identity: true),
                            driver_Id = c.String(maxLength: 10, unicode: true),
                            user_ID = c.String(maxLength: 10, unicode: true),
                            branch_Id = c.String(maxLength: 10, unicode: true),
                            truck_Id = c.String(maxLength: 10, unicode: true),
                            driver_FN = c.String(unicode: false),
                            driver_MN = c.String(maxLength: 15, unicode: true),
                            driver_LN = c.String(unicode: false),
                            driver_Position = c.String(maxLength: 60, unicode: true),
                            driver_Status = c.Short(nullable: false),
                        })
                    .PrimaryKey(t => t.id);
                
                // trans_Date, books_date and end_date are non-null, so every row must carry all
                // three. tot_hours is text capped at 5 characters, so "12.50" uses the whole
                // limit. The money and distance columns keep two decimal places, so 1500.25 is
                // stored exactly, while the destination coordinates keep six. truck_Type and
                // truck_size are unbounded non-unicode text here, whereas truck.truck_Type is
                // capped at 3 and truck.truck_size at 10, so copied values always fit in this
                // table.
                CreateTable(
                    "solvinia.transactions",
                    c => new
                        {
                            id = c.Int(nullable: false, identity: true),
                            trans_Id = c.String(maxLength: 10, unicode: true),
                            customerID = c.String(maxLength: 10, unicode: true),
                            renter_ID = c.String(maxLength: 3, unicode: true),
                            truck_Id = c.String(maxLength: 10, unicode: true),
                            truck_Type = c.String(unicode: false),
                            load_type = c.String(maxLength: 1, unicode: true),
                            truck_size = c.String(unicode: false),
                            branch_Id = c.String(maxLength: 10, unicode: true),
                            driver_ID = c.String(maxLength: 10, unicode: true),
                            trans_Date = c.DateTime(nullable: false),
                            books_date = c.DateTime(nullable: false),
                            end_date = c.DateTime(nullable: false),
                            usage = c.String(maxLength: 10, unicode: true),
                            qty = c.Short(nullable: false),
                            destination = c.String(maxLength: 50, unicode: true),
                            dest_latitude = c.Decimal(nullable: false, precision: 18, scale: 6),
                            dest_longitude = c.Decimal(nullable: false, precision: 18, scale: 6),
                            hauling_speed = c.Decimal(nullable: false, precision: 18, scale: 2),
                            distance_range = c.Decimal(nullable: false, precision: 18, scale: 2),
                            tot_hours = c.String(maxLength: 5, unicode: true),
                            total_charges = c.Decimal(nullable: false, precision: 18, scale: 2),
                            total_price = c.Decimal(nullable: false, precision: 18, scale: 2),
                            remarks = c.String(maxLength: 1, unicode: true),
                            history_status = c.Boolean(nullable: false),
                            status = c.Short(nullable: false),
                        })
                    .PrimaryKey(t => t.id);
                
                // volume, tonnage and mileage are short text columns rather than numbers, so any
                // arithmetic on them first needs parsing. hourly_rate, price and default_speed are
                // non-null decimals with two places, for example 60.00. origin_latitude and
                // origin_longitude keep six places like the branch and destination coordinates.
                CreateTable(
                    "solvinia.truck",
                    c => new
                        {
                            id = c.Int(nullable: false, identity: true),
                            truck_Id = c.String(maxLength: 10, unicode: true),
                            branch_Id = c.String(maxLength: 10, unicode: true),
                            truck_Type = c.String(maxLength: 3, unicode: true),
                            plate_No = c.String(maxLength: 5, unicode: true),
                            fb_License = c.String(maxLength: 1, unicode: true),
                            comp_Type = c.String(maxLength: 1, unicode: true),
                            engine_No = c.String(maxLength: 1, unicode: true),
                            serial_No = c.String(maxLength: 2, unicode: true),
                            charge_No = c.String(maxLength: 1, unicode: true),
                            manufactured = c.String(maxLength: 1, unicode: true),
                            comp_Name = c.String(maxLength: 3, unicode: true),
                            left_side = c.String(maxLength: 3, unicode: true),
                            right_side = c.String(maxLength: 3, unicode: true),
                            tail_gate = c.String(maxLength: 1, unicode: true),
                            truck_size = c.String(maxLength: 10, unicode: true),
                            volume = c.String(maxLength: 3, unicode: true),
                            grande_volume = c.String(maxLength: 1, unicode: true),
                            tonnage = c.String(maxLength: 3, unicode: true),
                            grande_tonnage = c.String(maxLength: 1, unicode: true),
                            mileage = c.String(maxLength: 3, unicode: true),
                            hourly_rate = c.Decimal(nullable: false, precision: 18, scale: 2),
                            price = c.Decimal(nullable: false, precision: 18, scale: 2),
                            default_speed = c.Decimal(nullable: false, precision: 18, scale: 2),
                            origin_latitude = c.Decimal(nullable: false, precision: 18, scale: 6),
                            origin_longitude = c.Decimal(nullable: false, precision: 18, scale: 6),
                            truck_status = c.Short(nullable: false),
                        })
                    .PrimaryKey(t => t.id);
                
            }
            
            public override void Down()
            {
        
            }
        }
    }
