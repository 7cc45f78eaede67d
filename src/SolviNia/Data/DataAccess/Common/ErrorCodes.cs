/*
 * Maps error code rows to ErrorCode objects and an ErrorCode back to SQL text. Populate adds one
 * object per row through GetData. Update acts only on a changed ErrorCode: it appends an INSERT
 * with a key query when ErrorCodeID is 0, or an UPDATE keyed by ErrorCodeID otherwise.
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
    public class ErrorCodes : IDataOperator
    {
        public void Populate(IDataReader r, object value, DatabaseType databaseType)
        {
            // value must be an ObservableCollection of ErrorCode, and each row read becomes one
            // added item.
            ObservableCollection<ErrorCode> errorCodes = value as ObservableCollection<ErrorCode>;

            while (r.Read())
            {
                errorCodes.Add(GetData(r, databaseType) as ErrorCode);
            }
        }

        public object GetData(IDataReader r, DatabaseType databaseType)
        {
            ErrorCode e;
            try
            {
                // ErrorCodeID and ErrorNumber are parsed from column text, so a NULL there throws
                // FormatException. A NULL description becomes an empty string.
                e = new ErrorCode
                {

                    ErrorCodeID = int.Parse(r["ErrorCodeID"].ToString()),
                    ErrorNumber = int.Parse(r["ErrorNumber"].ToString()),
                    ErrorCodeDescription = r["ErrorCodeDescription"].ToString(),
                    IsDeleted = r.GetBoolean(r.GetOrdinal("IsDeleted")),


                };
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex.InnerException);
            }
            return e;
        }

        public void Update(StringBuilder sb, object value, DatabaseType databaseType)
        {
            ErrorCode e = value as ErrorCode;
            if (e.HasChanges)
            {
                // The description is escaped once before the branch so both statements use the
                // same text. On MySQL any backslash in it is doubled.
                string description = Escape(e.ErrorCodeDescription, databaseType);


                // An ErrorCodeID of 0 gives an INSERT without the key, followed by a query that
                // returns the generated ID when the batch is read.
                if (e.ErrorCodeID == 0)
                {
                    sb.AppendLine("INSERT INTO ErrorCodes (ErrorNumber, ErrorCodeDescription, IsDeleted) \r\n             VALUES\r\n             (" +
                        e.ErrorNumber.ToString() + " ,'" +
                        description + "', " +
                        GetCloudData.ParseBool(e.IsDeleted, databaseType) + ");" +
                        (databaseType == DatabaseType.MySQL ? "SELECT LAST_INSERT_ID();" : "SELECT CAST(SCOPE_IDENTITY() AS int);"));
                }
                else
                {
                    // All three columns are written whether or not each changed, limited to the
                    // row whose ErrorCodeID matches.
                    sb.AppendLine("UPDATE ErrorCodes " +
                        "SET " +
                        "ErrorNumber=" + e.ErrorNumber.ToString() + " ," +
                        "ErrorCodeDescription='" + description + "'," +
                        "IsDeleted=" + GetCloudData.ParseBool(e.IsDeleted, databaseType) +
                         " WHERE ErrorCodeID=" + e.ErrorCodeID.ToString() + ";");
                }
            }
            
        }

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
