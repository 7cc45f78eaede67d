/*
 * Adds a required integer DeleteHistoryDays column to the Company table on upgrade and removes it
 * on rollback.
 */
using System.Data.Entity.Migrations;

namespace LanviTia.SolviNia.Data.MigrationsMySQL
{
    public partial class DeleteHistoryDays : DbMigration
    {
        public override void Up()
        {
            AddColumn("Company", "DeleteHistoryDays", c => c.Int(nullable: false));
        }
        
        public override void Down()
        {
            // Dropping the column discards any values stored in it.
            DropColumn("Company", "DeleteHistoryDays");
        }
    }
}
