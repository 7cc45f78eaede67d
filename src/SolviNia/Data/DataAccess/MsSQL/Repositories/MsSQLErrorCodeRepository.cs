/*
 * Lists and saves error code rows in SQL Server using static methods, each of which opens and
 * disposes its own connection. The ErrorCodes helper maps reader rows to ErrorCode objects and
 * writes the insert or update SQL. Save reads back the generated ID for a new record. Failures are
 * rethrown as a new Exception with the original message and inner exception.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Text;

using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Data.DataAccess.Common;
using LanviTia.Generic.Business.Model;
using LanviTia.Generic.Data.DataAccess.MsSQL;

namespace LanviTia.SolviNia.Data.DataAccess.MsSQL.Repositories
{
    /// <summary>
    /// Holds no fields, and both methods are static.
    /// </summary>
    public class MsSQLErrorCodeRepository
    {
        /// <summary>
        /// Return a collection of all the Error Codes in the database
        /// </summary>
        /// <param name="showAllRecords">To include deleted or not</param>
        public static ObservableCollection<ErrorCode> GetErrorCodes(bool showAllRecords)
        {
            ObservableCollection<ErrorCode> _codes = null;
            try
            {
                using (SqlConnection _conn = new SqlConnection(MsSQLConnection.Connect().ConnectionString))
                {
                    _conn.Open();

                    // With showAllRecords false, only rows with IsDeleted = 0 are returned. With
                    // true, no filter is added.
                    using (SqlCommand _cmd = new SqlCommand(@"SELECT * FROM ErrorCodes " + (showAllRecords ? string.Empty : @"WHERE IsDeleted = 0"), _conn))
                    {
                        using (SqlDataReader _reader = _cmd.ExecuteReader())
                        {
                            // Created after the reader opens, so it is empty, not null, when
                            // nothing matches.
                            _codes = new ObservableCollection<ErrorCode>();
                            if (_reader.HasRows)
                            {
                                // ErrorCodes.Populate maps each row into _codes.
                                new ErrorCodes().Populate(_reader, _codes, DatabaseType.MsSQL);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex.InnerException);
            }
            return _codes;
        }

        /// <summary>
        /// Save an error code. If the ID is 0 then get back the ID
        /// </summary>
        /// <param name="e">The error code</param>
        public static int Save(ErrorCode e)
        {
            // Errors raised while building the connection occur before the try and are not
            // rewrapped.
            using (SqlConnection _conn = new SqlConnection(MsSQLConnection.Connect().ConnectionString))
            {
                try
                {
                    _conn.Open();

                    // An unchanged error code runs no SQL, and its current ID is returned, which
                    // is 0 if it was never saved.
                    if (e.HasChanges)
                    {
                        StringBuilder _query = new StringBuilder();
                        new ErrorCodes().Update(_query, e, DatabaseType.MsSQL);

                        using (SqlCommand _cmd = new SqlCommand(_query.ToString(), _conn))
                        {
                            // For a new error code, the first column of the first returned row
                            // becomes ErrorCodeID. If no row comes back, the ID stays 0.
                            if (e.ErrorCodeID == 0)
                            {
                                using (SqlDataReader _reader = _cmd.ExecuteReader())
                                {
                                    if (_reader.HasRows)
                                    {
                                        foreach (var item in _reader)
                                        {
                                            e.ErrorCodeID = Int32.Parse(_reader[0].ToString());
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Updates an existing row, and the affected-row count is not
                                // checked.
                                _cmd.ExecuteNonQuery();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message, ex.InnerException);
                }
            }
            return e.ErrorCodeID;
        }
    }
}
