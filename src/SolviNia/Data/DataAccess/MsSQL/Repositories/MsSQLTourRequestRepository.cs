using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;

using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Business.WebServices;
using LanviTia.SolviNia.Data.DataAccess.Common;
using LanviTia.Generic.Business.Model;
using LanviTia.Generic.Data.DataAccess.MsSQL;

namespace LanviTia.SolviNia.Data.DataAccess.MsSQL.Repositories
{
    /// <summary>
    /// Stores tour requests. A save and its hand-off share one transaction on one connection.
    /// </summary>
    public class MsSQLTourRequestRepository
    {
        /// <summary>
        /// Check if a tour request already exists
        /// </summary>
        /// <param name="cSVFileName">The CSVFileName</param>
        public static bool Exists(string cSVFileName)
        {
            // True by default, so only a completed query with no match returns false.
            bool _exists = true;
            try
            {
                using (SqlConnection _conn = new SqlConnection(MsSQLConnection.Connect().ConnectionString))
                {
                    _conn.Open();

                    using (SqlCommand _cmd = new SqlCommand(@"SELECT CSVFilename FROM TourRequests WHERE CSVFilename = @CSVFilename;", _conn))
                    {
                        // A null file name is searched as an empty string, so a row with an empty
                        // CSVFilename counts as a match.
                        _cmd.Parameters.AddWithValue("@CSVFilename", cSVFileName ?? string.Empty);

                        using (SqlDataReader _reader = _cmd.ExecuteReader())
                        {
                            if (!_reader.HasRows)
                            {
                                _exists = false;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex.InnerException);
            }
            return _exists;
        }

        /// <summary>
        /// Save a tour request. If the ID is 0 then get back the ID
        /// </summary>
        public static int Save(TourRequest tr, Company c, List<Error> _er, List<Depot> _d, string cSVFileName, string logoEmail, string processedFullFileName, string defaultImportPath, bool melvoDor)
        {
            // A request that was new gets its ID 0 back when the insert is rolled back.
            int tourRequestID = tr.TourRequestID;
            // The outer catch rethrows again, keeping the same message and inner exception.
            try
            {
                using (SqlConnection _conn = new SqlConnection(MsSQLConnection.Connect().ConnectionString))
                {
                    try
                    {
                        _conn.Open();

                        // The transaction is opened with SQL text rather than SqlTransaction.
                        // Every later command must run on this same connection, before it is
                        // disposed.
                        using (SqlCommand _cmd = new SqlCommand(@"BEGIN TRANSACTION;", _conn))
                        {
                            _cmd.ExecuteNonQuery();
                        }

                        StringBuilder _query = new StringBuilder();
                        new TourRequests().Update(_query, tr, DatabaseType.MsSQL);

                        using (SqlCommand _cmd = new SqlCommand(_query.ToString(), _conn))
                        {
                            // For a new request (ID 0), the generated ID is read from the first
                            // row before commit; a rollback sets it back.
                            if (tr.TourRequestID == 0)
                            {
                                using (SqlDataReader _reader = _cmd.ExecuteReader())
                                {
                                    if (_reader.HasRows)
                                    {
                                        foreach (var item in _reader)
                                        {
                                            tr.TourRequestID = Int32.Parse(_reader[0].ToString());
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                _cmd.ExecuteNonQuery();
                            }
                        }

                        // When melvoDor is true, the web-service hand-off is skipped and the row
                        // is committed directly.
                        if (melvoDor)
                        {
                            using (SqlCommand _cmd = new SqlCommand(@"COMMIT;", _conn))
                            {
                                _cmd.ExecuteNonQuery();
                            }
                        }
                        else
                        {
                            // The row is committed only if the hand-off returns true. A false
                            // result rolls it back, and the method returns the ID it had before
                            // without throwing.
                            if (ProcessWebRequest.Update(c, tr, _er, _d, cSVFileName, logoEmail, processedFullFileName, defaultImportPath))
                            {
                                using (SqlCommand _cmd = new SqlCommand(@"COMMIT;", _conn))
                                {
                                    _cmd.ExecuteNonQuery();
                                }
                            }
                            else
                            {
                                using (SqlCommand _cmd = new SqlCommand(@"ROLLBACK;", _conn))
                                {
                                    _cmd.ExecuteNonQuery();
                                }
                                tr.TourRequestID = tourRequestID;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception after BEGIN rolls back; a connection that never opened
                        // has nothing to roll back.
                        if (_conn.State == ConnectionState.Open)
                        {
                            using (SqlCommand _cmd = new SqlCommand(@"ROLLBACK;", _conn))
                            {
                                _cmd.ExecuteNonQuery();
                            }
                        }
                        tr.TourRequestID = tourRequestID;

                        throw new Exception(ex.Message, ex.InnerException);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex.InnerException);
            }

            return tr.TourRequestID;
        }
    }
}
