/*
 * Reads, numbers, checks and saves truck rows in SQL Server with static methods. Each method opens
 * and disposes a connection from MsSQLConnection.Connect. The Trucks helper maps rows and builds
 * the insert or update SQL; this class adds the list, max and duplicate queries, binds RegNumber
 * as a parameter and reads back new IDs. A caller can fetch the highest TankerIdNumber, check a
 * truck for a clash on tanker number or registration and then call Save, but each call reads the
 * table on its own. Errors are rethrown as a new Exception with the original message and inner
 * exception.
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
    /// Holds no fields, and every method is static.
    /// </summary>
    public class MsSQLTruckRepository
    {
        /// <summary>
        /// Return a collection of all the Trucks in the database
        /// </summary>
        /// <param name="showAllRecords">To include deleted or not</param>
        public static ObservableCollection<Truck> GetTrucks(bool showAllRecords)
        {
            ObservableCollection<Truck> _trucks = null;
            try
            {
                using (SqlConnection _conn = new SqlConnection(MsSQLConnection.Connect().ConnectionString))
                {
                    _conn.Open();

                    // Leaves out rows whose IsDeleted is not 0 unless showAllRecords is true.
                    using (SqlCommand _cmd = new SqlCommand(@"SELECT * FROM Trucks " + (showAllRecords ? string.Empty : @"WHERE IsDeleted = 0"), _conn))
                    {
                        using (SqlDataReader _reader = _cmd.ExecuteReader())
                        {
                            // Created after the reader opens, so a query with no rows returns an
                            // empty collection, not null.
                            _trucks = new ObservableCollection<Truck>();
                            if (_reader.HasRows)
                            {
                                // Trucks.Populate maps each row into _trucks.
                                new Trucks().Populate(_reader, _trucks, DatabaseType.MsSQL);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex.InnerException);
            }
            return _trucks;
        }

        /// <summary>
        /// Return a tanker with the maximum tanker Id number
        /// </summary>
        public static Truck GetMaxTankerIdNumber()
        {
            Truck _tanker = null;
            try
            {
                using (SqlConnection _conn = new SqlConnection(MsSQLConnection.Connect().ConnectionString))
                {
                    _conn.Open();

                    // MAX returns one row even when the table is empty, with NULL as its value.
                    using (SqlCommand _cmd = new SqlCommand(string.Format(@"SELECT MAX(TankerIdNumber) FROM Trucks"), _conn))
                    {
                        using (SqlDataReader _reader = _cmd.ExecuteReader())
                        {
                            _tanker = new Truck();

                            if (_reader.HasRows)
                            {
                                // Only the first row is read, and break stops the loop.
                                foreach (var item in _reader)
                                {
                                    // A NULL gives empty text and a TankerIdNumber of 0, while a
                                    // maximum of 250 gives 250. short.Parse throws on values above
                                    // 32767, and the catch rewraps that error.
                                    if (!string.IsNullOrEmpty(_reader[0].ToString()))
                                    {
                                        _tanker.TankerIdNumber = short.Parse(_reader[0].ToString());
                                    }
                                    else
                                    {
                                        _tanker.TankerIdNumber = 0;
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex.InnerException);
            }
            return _tanker;
        }

        /// <summary>
        /// Check if a duplicate tanker id or truck registration number exist
        /// </summary>
        /// <param name="t">The truck </param>
        public static bool DuplicatesExist(Truck t)
        {
            // Stays true until the query returns no rows.
            bool _exists = true;
            try
            {
                // RegNumber is read once here and bound below as a parameter.
                string _regNumber = t.RegNumber;
                using (SqlConnection _conn = new SqlConnection(MsSQLConnection.Connect().ConnectionString))
                {
                    _conn.Open();

                    // A clash is any other truck that shares either value. Truck 4 with tanker
                    // number 9 clashes with any row whose ID is not 4 and whose tanker number is 9
                    // or whose RegNumber equals truck 4's. The tanker number goes into the
                    // statement as text.
                    using (SqlCommand _cmd = new SqlCommand(@"SELECT TruckID FROM Trucks WHERE TruckID != " + t.TruckID + 
                        "  AND ( TankerIdNumber = " + t.TankerIdNumber + " OR RegNumber = @RegNumber )", _conn))
                    {
                        // A truck with no RegNumber is sent as NULL, which matches no row, so only
                        // the TankerIdNumber clash is checked.
                        _cmd.Parameters.AddWithValue("@RegNumber", (object)_regNumber ?? DBNull.Value);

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
        /// Save a truck. If the ID is 0 then get back the ID
        /// </summary>
        /// <param name="t">The truck</param>
        public static int Save(Truck t)
        {
            // Errors from Connect or the connection constructor are outside the try and are not
            // rewrapped.
            using (SqlConnection _conn = new SqlConnection(MsSQLConnection.Connect().ConnectionString))
            {
                try
                {
                    _conn.Open();

                    // An unchanged truck runs no SQL, and its current TruckID is returned.
                    if (t.HasChanges)
                    {
                        StringBuilder _query = new StringBuilder();
                        // Trucks.Update appends the insert or update SQL for t to _query.
                        new Trucks().Update(_query, t, DatabaseType.MsSQL);

                        using (SqlCommand _cmd = new SqlCommand(_query.ToString(), _conn))
                        {
                            // @RegNumber is bound whatever statement Update produced. Unlike in
                            // DuplicatesExist, a null RegNumber is passed as it is rather than as
                            // DBNull.Value.
                            _cmd.Parameters.AddWithValue("@RegNumber", t.RegNumber);
                            // For a new truck, the first column of the first returned row is
                            // parsed as TruckID. If no row comes back, the ID stays 0.
                            if (t.TruckID == 0)
                            {
                                using (SqlDataReader _reader = _cmd.ExecuteReader())
                                {
                                    if (_reader.HasRows)
                                    {
                                        foreach (var item in _reader)
                                        {
                                            t.TruckID = Int32.Parse(_reader[0].ToString());
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Updates an existing truck in place, and the row count is
                                // ignored.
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
            // The ID is set on t in place, so the caller's object matches the returned value.
            return t.TruckID;
        }
    }
}
