/*
 * Builds, but does not open, a MySQL connection string builder for AppName. When
 * GetCloudData.LocalCloud is set it targets localhost as root; otherwise it targets the remote
 * host, using GetCloudData.DatabaseName when present. Unlike the remote branch of
 * CustomConnectionFactory, this one requests TLS 1.2 and derives its password with a different
 * replacement string.
 */
using System.Data.SqlClient;
using MySql.Data.MySqlClient;
using MySql.Data.EntityFramework;
using System.Data.Common;

namespace LanviTia.Generic.Data.DataAccess.MySQL
{
    public class MySQLConnection
    {
        public static string AppName
        { get; set; }

        public static MySqlConnectionStringBuilder Connect()
        {
            // Settings are added by keyword, and "Data Source" is a MySQL synonym for the server.
            // A null AppName throws on ToLower.
            MySqlConnectionStringBuilder sqlConstStrBuilder = new MySqlConnectionStringBuilder();
            if (GetCloudData.LocalCloud)
            {
                sqlConstStrBuilder.Add("Database", AppName.ToLower());
                sqlConstStrBuilder.Add("Data Source", "localhost");
                sqlConstStrBuilder.Add("AllowUserVariables", true);
                sqlConstStrBuilder.Add("Port", 3306);
                sqlConstStrBuilder.Add("MinimumPoolSize", 10);
                sqlConstStrBuilder.Add("MaximumPoolSize", 50);
                sqlConstStrBuilder.Add("User Id", "root");
                sqlConstStrBuilder.Add("Password", "");
            }
            else
            {
                // Same fallback as CustomConnectionFactory: a null or empty DatabaseName, its
                // default, selects the lowercased AppName.
                sqlConstStrBuilder.Add("Database", string.IsNullOrEmpty(GetCloudData.DatabaseName) ? AppName.ToLower() : GetCloudData.DatabaseName);
                sqlConstStrBuilder.Add("Data Source", "www.cloudhost.example");
                sqlConstStrBuilder.Add("AllowUserVariables", true);
                sqlConstStrBuilder.Add("Port", 3306);
                sqlConstStrBuilder.Add("MinimumPoolSize", 10);
                sqlConstStrBuilder.Add("MaximumPoolSize", 50);
                sqlConstStrBuilder.Add("User Id", AppName.ToLower() + "user");
                sqlConstStrBuilder.Add("Password", AppName.Replace("Sist", "#Sist"));
                // Makes the client negotiate TLS 1.2 with the remote server.
                sqlConstStrBuilder.Add("tlsversion", "TLSv1.2");
            }
            return sqlConstStrBuilder;
        }
    }
}
