/*
 * Builds a DbConnection for Entity Framework from a context name. The static ServerName, which
 * defaults to "Cloud", chooses between SQL Server LocalDB, a MySQL server and a named SQL Server
 * instance. The database name is the last dot-separated segment of the argument with "Context"
 * removed, and it also feeds file paths, user IDs and passwords. In the Cloud branch,
 * GetCloudData.LocalCloud picks a local MySQL server over the remote one, and
 * GetCloudData.DatabaseName, when set, overrides the derived name.
 */
using System.Data.Entity.Infrastructure;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Data.Common;
using MySql.Data.MySqlClient;
using System;
using LanviTia.Generic.Business.Model;

namespace LanviTia.Generic.Data.DataAccess
{
    public class CustomConnectionFactory : IDbConnectionFactory
    {
        /// <summary>
        /// Shared by every factory instance and read by MsSQLConnection. Each CreateConnection call
        /// reads it at that moment, so it must be set before connections are created.
        /// </summary>
        static string serverName = "Cloud";
        public static string ServerName
        {
            get { return CustomConnectionFactory.serverName; }
            set { CustomConnectionFactory.serverName = value; }
        }

        public DbConnection CreateConnection(string nameOrConnectionString)
        {
            // Example: "MyApp.Data.SalesContext" gives "Sales". Replace removes every occurrence
            // of "Context", not only a trailing one, and a null argument throws.
            string dbName = nameOrConnectionString.Split('.').Last().Replace("Context", string.Empty);

            if (serverName == "(LocalDb)")
            {
                // For dbName "Sales" the attached file is
                // <CommonApplicationData>\Sales\Data\SQLSales.mdf.
                string filename = Path.Combine(Path.Combine(Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), dbName + @"\Data"), "SQL" + dbName + ".mdf");

                SqlConnectionStringBuilder sqlConstStrBuilder = new SqlConnectionStringBuilder
                {
                    DataSource = Path.Combine(serverName, "v11.0"),
                    InitialCatalog = dbName,
                    IntegratedSecurity = true,
                    MultipleActiveResultSets = true,
                    AttachDBFilename = filename
                };

                return new SqlConnection(sqlConstStrBuilder.ToString());
            }
            else if (CustomConnectionFactory.ServerName == "Cloud")
            {
                // The local server lowercases the database name. Both MySQL branches use port 3306
                // and a pool of 10 to 50 connections.
                if (GetCloudData.LocalCloud)
                {
                    var sqlConstStrBuilder = new MySqlConnectionStringBuilder
                    {
                        Server = "localhost",
                        Database = dbName.ToLower(),
                        AllowUserVariables = true,
                        Port = 3306,
                        UserID = "root",
                        MinimumPoolSize = 10,
                        MaximumPoolSize = 50,
                        Password = ""
                    };
                    return new MySqlConnection(sqlConstStrBuilder.ConnectionString);
                }
                else
                {
                    var sqlConstStrBuilder = new MySqlConnectionStringBuilder
                    {
                        Server = "www.cloudhost.example",
                        Database = string.IsNullOrEmpty(GetCloudData.DatabaseName)? dbName.ToLower() : GetCloudData.DatabaseName,
                        Port = 3306,
                        UserID = dbName.ToLower() + "user",
                        AllowUserVariables = true,
                        MinimumPoolSize = 10,
                        MaximumPoolSize = 50,
                        Password = dbName.Replace("Sist", "#Si$t")
                    };

                    return new MySqlConnection(sqlConstStrBuilder.ConnectionString);
                }
            }
            else
            {
                SqlConnectionStringBuilder sqlConstStrBuilder = new SqlConnectionStringBuilder
               {
                   DataSource = Path.Combine(ServerName, "SQL" + dbName),
                   InitialCatalog = dbName,
                   IntegratedSecurity = false,
                   UserID = dbName + "User",
                   Password = dbName.Replace("Sist", "#Si$t"),
                   MultipleActiveResultSets = true
               };

                return new SqlConnection(sqlConstStrBuilder.ToString());
            }
        }
    }
}
