/*
 * Lists and saves haulier rows in SQL Server using static methods, each of which opens and
 * disposes its own connection. The Hauliers helper maps reader rows to Haulier objects and builds
 * the insert or update SQL. Save also reads back the generated ID for a new haulier. Failures are
 * rethrown as a new Exception carrying the original message and inner exception.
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
    public class MsSQLHaulierRepository
    {
        /// <summary>
        /// Return a collection of all the Hauliers in the database
        /// </summary>
        /// <param name="showAllRecords">To include deleted or not</param>
        public static ObservableCollection<Haulier> GetHauliers(bool showAllRecords)
        {
            ObservableCollection<Haulier> _haulier = null;
            try
            {
                using (SqlConnection _conn = new SqlConnection(MsSQLConnection.Connect().ConnectionString))
                {
                    _conn.Open();

                    // The soft-delete column here is HaulierIsDeleted. With showAllRecords true,
                    // no WHERE clause is added.
                    using (SqlCommand _cmd = new SqlCommand(@"SELECT * FROM Hauliers " + (showAllRecords ? string.Empty : @"WHERE HaulierIsDeleted = 0"), _conn))
                    {
                        using (SqlDataReader _reader = _cmd.ExecuteReader())
                        {
                            // Created after the reader opens, so a query with no rows returns an
                            // empty collection, not null.
                            _haulier = new ObservableCollection<Haulier>();
                            if (_reader.HasRows)
                            {
                                // Hauliers.Populate maps each row into _haulier.
                                new Hauliers().Populate(_reader, _haulier, DatabaseType.MsSQL);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex.InnerException);
            }
            return _haulier;
        }

        /// <summary>
        /// Save a haulier. If the ID is 0 then get back the ID
        /// </summary>
        /// <param name="h">The haulier</param>
        public static int Save(Haulier h)
        {
            // Errors from building the connection happen before the try and are not rewrapped.
            using (SqlConnection _conn = new SqlConnection(MsSQLConnection.Connect().ConnectionString))
            {
                try
                {
                    _conn.Open();

                    // An unchanged haulier runs no SQL, and its current ID is returned, which is 0
                    // if it was never saved.
                    if (h.HasChanges)
                    {
                        StringBuilder _query = new StringBuilder();
                        new Hauliers().Update(_query, h, DatabaseType.MsSQL);

                        using (SqlCommand _cmd = new SqlCommand(_query.ToString(), _conn))
                        {
                            // For a new haulier, the first column of the first returned row is
                            // parsed as HaulierID. If no row comes back, the ID stays 0.
                            if (h.HaulierID == 0)
                            {
                                using (SqlDataReader _reader = _cmd.ExecuteReader())
                                {
                                    if (_reader.HasRows)
                                    {
                                        foreach (var item in _reader)
                                        {
                                            h.HaulierID = Int32.Parse(_reader[0].ToString());
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Updates an existing row, and the row count is ignored.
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
            return h.HaulierID;
        }
    }
}
