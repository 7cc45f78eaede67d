using LanviTia.Generic.Business.Services;
using LanviTia.Generic.Data.DataAccess;
using LanviTia.Generic.Data.DataAccess.MsSQL;
using LanviTia.Generic.Data.DataAccess.MySQL;
using LanviTia.SolviNia.Data.DataAccess;
using MySql.Data.MySqlClient;
using Xunit;

// The tests share one database and clear the tables they use, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SolviNia.Tests
{
    /// <summary>
    /// Sets the statics as the program's start sets them, on the local MariaDB that .ci/run
    /// starts, and empties the tables a test uses.
    /// </summary>
    public static class Store
    {
        static Store()
        {
            GetCloudData.AppName = "SolviNia";
            MySQLConnection.AppName = "SolviNia";
            MsSQLConnection.AppName = "SolviNia";
            ErrorEmail.AppName = "SolviNia";
            CustomConnectionFactory.ServerName = "Cloud";
            SolviNiaContextBase.EntityFrameWork = false;
            GetCloudData.LocalCloud = true;
        }

        public static void Clear(params string[] tables)
        {
            using (var con = new MySqlConnection(MySQLConnection.Connect().ConnectionString))
            {
                con.Open();
                foreach (string table in tables)
                {
                    new MySqlCommand("DELETE FROM " + table, con).ExecuteNonQuery();
                }
            }
        }
    }
}
