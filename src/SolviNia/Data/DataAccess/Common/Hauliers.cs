/*
 * Converts Haulier rows from a data reader into model objects and builds SQL text that saves them.
 * Populate reads each row through GetData and adds one Haulier per row to the caller's collection.
 * Update only appends an INSERT or UPDATE statement to a shared StringBuilder, so several entities
 * can be batched before the caller executes the text. Text values go through Escape and booleans
 * through GetCloudData.ParseBool, both chosen by database type.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Text;
using LanviTia.Generic.Business.Model;
using LanviTia.SolviNia.Business.Model;
using LanviTia.Generic.Data.DataAccess.Interfaces;
using LanviTia.Generic.Data.DataAccess;


namespace LanviTia.SolviNia.Data.DataAccess.Common
{
    public class Hauliers : IDataOperator
    {
        public void Populate(IDataReader r, object value, DatabaseType databaseType)
        {
            // value must be an ObservableCollection of Haulier, or the loop throws on the first
            // row.
            ObservableCollection<Haulier> hauliers = value as ObservableCollection<Haulier>;

            while (r.Read())
            {
                hauliers.Add(GetData(r, databaseType) as Haulier);
            }
        }

        public object GetData(IDataReader r, DatabaseType databaseType)
        {
            Haulier h;
            try
            {
                // A DBNull ID converts to empty text, so int.Parse throws; GetBoolean likewise
                // fails on a null HaulierIsDeleted.
                h = new Haulier
                {

                    HaulierID = int.Parse(r["HaulierID"].ToString()),
                    HaulierName = r["HaulierName"].ToString(),
                    HaulierIsDeleted = r.GetBoolean(r.GetOrdinal("HaulierIsDeleted")),


                };
            }
            catch (Exception ex)
            {
                // The rethrow keeps only the message and the inner exception; the caught exception
                // and its stack trace are dropped.
                throw new Exception(ex.Message, ex.InnerException);
            }
            return h;
        }

        public void Update(StringBuilder sb, object value, DatabaseType databaseType)
        {
            Haulier h = value as Haulier;

            // Hauliers with no pending changes produce no statement.
            if (h.HasChanges)
            {
                // A null name stays null and concatenates as empty text, so the row is written
                // with an empty HaulierName.
                string haulierName = Escape(h.HaulierName, databaseType);

                // A HaulierID of zero inserts and selects the new identity; otherwise the row is
                // updated by ID.
                if (h.HaulierID == 0)
                {
                    // The trailing SELECT makes the batch return the new HaulierID as a single
                    // value: LAST_INSERT_ID on MySQL, SCOPE_IDENTITY otherwise.
                    sb.AppendLine("INSERT INTO Hauliers (HaulierName,HaulierIsDeleted) \r\n             VALUES\r\n             ('" +
                        haulierName + "', " +                        
                        GetCloudData.ParseBool(h.HaulierIsDeleted, databaseType) + ");" +
                        (databaseType == DatabaseType.MySQL ? "SELECT LAST_INSERT_ID();" : "SELECT CAST(SCOPE_IDENTITY() AS int);"));
                }
                else
                {
                    // Both columns are always rewritten, not only the changed ones.
                    sb.AppendLine("UPDATE Hauliers " +
                        "SET " +                        
                        "HaulierName='" + haulierName + "'," +
                        "HaulierIsDeleted=" + GetCloudData.ParseBool(h.HaulierIsDeleted, databaseType) +
                         " WHERE HaulierID=" + h.HaulierID.ToString() + ";");
                }
            }
        }

        /// <summary>
        /// Doubles backslashes for MySQL and single quotes for both; null stays null.
        /// </summary>
        private static string Escape(string value, DatabaseType databaseType)
        {
            if (value == null)
            {
                return null;
            }
            if (databaseType == DatabaseType.MySQL)
            {
                value = value.Replace("\\", "\\\\");
            }
            // Example: O'Neil becomes O''Neil for both databases; on MySQL, a\b first becomes
            // a\\b.
            return value.Replace("'", "''");
        }

    }
}
