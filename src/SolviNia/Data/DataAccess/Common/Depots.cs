/*
 * Converts between depot rows and Depot objects and produces SQL text for depots. Populate fills a
 * collection through GetData. Update appends an INSERT or UPDATE for a changed Depot.
 * GetReloadDepots returns a fixed SELECT. The two IDataValidator members, GetMax and Exists, throw
 * NotSupportedException.
 */
using LanviTia.Generic.Data.DataAccess;
using LanviTia.Generic.Data.DataAccess.Interfaces;
using LanviTia.Generic.Business.Model;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Text;
using LanviTia.SolviNia.Business.Model;



namespace LanviTia.SolviNia.Data.DataAccess.Common
{
    public class Depots : IDataOperator, IDataValidator
    {
        public void Populate(IDataReader r, object value, DatabaseType databaseType)
        {
            ObservableCollection<Depot> d = value as ObservableCollection<Depot>;

            while (r.Read())
            {
                d.Add(GetData(r, databaseType) as Depot);
            }
        }

        public object GetData(IDataReader r, DatabaseType databaseType)
        {
            Depot d;
            try
            {
                // DepotID and Number are parsed from text, so a NULL in either throws
                // FormatException. A NULL Name or Email becomes an empty string.
                d = new Depot
                {

                    DepotID = int.Parse(r["DepotID"].ToString()),
                    Name = r["Name"].ToString(),
                    Number = int.Parse(r["Number"].ToString()),
                    Email = r["Email"].ToString(),
                    IsDeleted = r.GetBoolean(r.GetOrdinal("IsDeleted")),


                };
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex.InnerException);
            }
            return d;
        }

        public void Update(StringBuilder sb, object value, DatabaseType databaseType)
        {
            Depot d = value as Depot;
            // Unchanged depots add nothing to sb. Name and Email are escaped once and reused by
            // whichever statement is built.
            if (d.HasChanges)
            {
                string name = Escape(d.Name, databaseType);
                string email = Escape(d.Email, databaseType);

                // A DepotID of 0 means the depot is not yet stored. The INSERT leaves DepotID out
                // and is followed by LAST_INSERT_ID on MySQL or SCOPE_IDENTITY otherwise, so
                // reading the batch returns the new key.
                if (d.DepotID == 0)
                {
                    sb.AppendLine("INSERT INTO Depots (Number, Name, Email, IsDeleted) \r\n             VALUES\r\n             (" +
                        d.Number.ToString() + " ,'" +
                        name + "','" +
                        email + "', " +
                        GetCloudData.ParseBool(d.IsDeleted, databaseType) + ");" +
                        (databaseType == DatabaseType.MySQL ? "SELECT LAST_INSERT_ID();" : "SELECT CAST(SCOPE_IDENTITY() AS int);"));
                }
                else
                {
                    sb.AppendLine("UPDATE Depots " +
                        "SET " +
                        "Number=" + d.Number.ToString() + " ," +
                        "Name='" + name + "'," +
                        "Email='" + email + "'," +
                        "IsDeleted=" + GetCloudData.ParseBool(d.IsDeleted, databaseType) +
                         " WHERE DepotID=" + d.DepotID.ToString() + ";");
                }
            }
            
        }

        /// <summary>
        /// Builds the query for depots whose tour requests have unloads by true reloads.
        /// </summary>
        /// <returns>The SQL query string</returns>
        public string GetReloadDepots()
        {
            // Only the text is returned; nothing is executed here. The joins keep depots that have
            // a tour request with an unload whose RecievingCustNo is 0. GROUP BY DepotID collapses
            // repeats, so a depot with three such unloads appears once, and results are ordered by
            // DepotID.
            return "SELECT d.* FROM Depots d " +

             " JOIN TourRequests t ON d.DepotID = t.DepotID " +

             " JOIN Unloads u ON t.TourRequestID = u.TourRequestID AND u.RecievingCustNo = 0 " +

             " GROUP BY d.DepotID " +

             " ORDER BY d.DepotID;";

        }

        public object GetMax()
        {
            throw new NotSupportedException();
        }

        public Object Exists(Object value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Follows the same rule as the other operators: MySQL also doubles backslashes, every
        /// database type doubles single quotes, and null stays null.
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
            return value.Replace("'", "''");
        }

    }
}
