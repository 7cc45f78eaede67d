/*
 * Builds, but does not open, a SQL Server connection string builder from the static AppName and
 * the shared CustomConnectionFactory.ServerName. It uses the same LocalDB file and named-instance
 * layout as CustomConnectionFactory, but with multiple active result sets off. AppName must be set
 * before Connect is called, because it feeds the file path, catalog, user and password.
 */
using System.Data.SqlClient;
using System.IO;

namespace LanviTia.Generic.Data.DataAccess.MsSQL
{
    public class MsSQLConnection
    {
        public static string AppName
        { get; set; }

        public static SqlConnectionStringBuilder Connect()
        {
            SqlConnectionStringBuilder sqlConstStrBuilder = null;
            if (CustomConnectionFactory.ServerName == "(LocalDb)")
            {
                // Example: AppName "Sales" attaches
                // <CommonApplicationData>\Sales\Data\SQLSales.mdf to (LocalDb)\v11.0.
                string filename = Path.Combine(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonApplicationData), AppName + @"\Data"), "SQL" + AppName + ".mdf");

                sqlConstStrBuilder = new SqlConnectionStringBuilder
                {
                    DataSource = Path.Combine(CustomConnectionFactory.ServerName, "v11.0"),
                    InitialCatalog = AppName,
                    IntegratedSecurity = true,
                    MultipleActiveResultSets = false,
                    AttachDBFilename = filename
                };
            }
            else
            {
                // Any ServerName other than "(LocalDb)" takes this branch, including the default
                // "Cloud", which gives the data source Cloud\SQLSales for AppName "Sales".
                sqlConstStrBuilder = new SqlConnectionStringBuilder
               {
                   DataSource = Path.Combine(CustomConnectionFactory.ServerName, "SQL" + AppName),
                   InitialCatalog = AppName,
                   IntegratedSecurity = false,
                   UserID = AppName + "User",
                   Password = AppName.Replace("Sist", "#Si$t"),
                   MultipleActiveResultSets = false
               };
            }
            return sqlConstStrBuilder;
        }
    }
}
