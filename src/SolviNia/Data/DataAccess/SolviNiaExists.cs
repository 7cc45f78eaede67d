/*
 * Setup asks SqlDataSourceEnumerator for the SQL Server instances it can find on the network. It
 * writes every column of every row to the console, then returns the ServerName of the row whose
 * InstanceName is SQLSolviNia, or an empty string if there is none. The result is also stored in
 * the static solviNiaServer field, which each call first resets to empty.
 */
using System;
using System.Linq;
using System.Data.Sql;

namespace LanviTia.SolviNia.Data.DataAccess
{
    public class SolviNiaExists
    {
        const string solviNiaName = "'SQLSolviNia'";
        static string solviNiaServer = string.Empty;

        /// <summary>
        /// Lists the SQL Server instances visible on the network and returns the server name
        /// hosting the SQLSolviNia instance, or an empty string if none is found.
        /// </summary>
        public static string Setup()
        {
            bool serverExists = false;
            solviNiaServer = string.Empty;
            SqlDataSourceEnumerator instance = SqlDataSourceEnumerator.Instance;
            System.Data.DataTable dataSourcesTable = instance.GetDataSources();

            foreach (System.Data.DataRow dsRow in dataSourcesTable.Rows)
            {
                foreach (System.Data.DataColumn dsCol in dataSourcesTable.Columns)
                {
                    Console.WriteLine("{0} = {1}", dsCol.ColumnName,
                        dsRow[dsCol]);
                }

                Console.WriteLine("============================");
            }

            // The string is a DataTable.Select filter expression; if several rows match, the line
            // below takes the first one.
            serverExists = (dataSourcesTable.Select("InstanceName = 'SQLSolviNia'").Any());
            if (serverExists)
            {
                try {
                    solviNiaServer = dataSourcesTable.Select("InstanceName = 'SQLSolviNia'").FirstOrDefault()["ServerName"].ToString();
                }
                catch (Exception ex)
                {
                    throw new NotImplementedException(ex.Message);
                }
            }
            return solviNiaServer;
        }
    }
}
