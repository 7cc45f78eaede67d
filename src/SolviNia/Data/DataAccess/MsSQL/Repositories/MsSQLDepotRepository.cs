/*
 * Loads, numbers, checks and saves depot rows in SQL Server through static methods. Each method
 * opens and disposes its own connection from MsSQLConnection.Connect. The Depots helper supplies
 * the row mapping, the reload query text and the insert or update statement; this class runs them
 * and reads back generated IDs. GetMaxNumber and DuplicatesExist give a caller the highest number
 * in use and a clash check to run before Save, and each call reads the table on its own. Any
 * failure is rethrown as a new Exception built from the original message and inner exception.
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
    public class MsSQLDepotRepository
    {
        /// <summary>
        /// Return a collection of all the Depots in the database
        /// </summary>
        /// <param name="showAllRecords">To include deleted or not</param>
        public static ObservableCollection<Depot> GetDepots(bool showAllRecords)
        {
            // Stays null only on the exception path, which throws instead of returning.
            ObservableCollection<Depot> _depots = null;
            try
            {
                using (SqlConnection _conn = new SqlConnection(MsSQLConnection.Connect().ConnectionString))
                {
                    _conn.Open();

                    // Leaves out rows whose IsDeleted is not 0 unless showAllRecords is true, in
                    // which case no WHERE clause is added.
                    using (SqlCommand _cmd = new SqlCommand(@"SELECT * FROM Depots " + (showAllRecords ? string.Empty : @"WHERE IsDeleted = 0"), _conn))
                    {
                        using (SqlDataReader _reader = _cmd.ExecuteReader())
                        {
                            // Created after the reader opens, so a query with no matching rows
                            // returns an empty collection, never null.
                            _depots = new ObservableCollection<Depot>();
                            if (_reader.HasRows)
                            {
                                // Depots.Populate maps each reader row to a Depot and adds it to
                                // _depots.
                                new Depots().Populate(_reader, _depots, DatabaseType.MsSQL);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrows with the same message and inner exception, but not the caught exception
                // object itself.
                throw new Exception(ex.Message, ex.InnerException);
            }
            return _depots;
        }

        /// <summary>
        /// Depots that still have unloads to reload; the SQL text comes from Depots.
        /// </summary>
        public static ObservableCollection<Depot> GetReloadDepots()
        {
            ObservableCollection<Depot> _depots = null;
            try
            {
                using (SqlConnection _conn = new SqlConnection(MsSQLConnection.Connect().ConnectionString))
                {
                    _conn.Open();
                    // The whole statement comes from Depots.GetReloadDepots, so its filter is
                    // defined there. The results go through the same Populate mapping that
                    // GetDepots uses.
                    using (SqlCommand _cmd = new SqlCommand(new Depots().GetReloadDepots(), _conn))
                    {
                        using (SqlDataReader _reader = _cmd.ExecuteReader())
                        {
                            // Returns an empty collection when the reload query finds no rows.
                            _depots = new ObservableCollection<Depot>();
                            if (_reader.HasRows)
                            {
                                new Depots().Populate(_reader, _depots, DatabaseType.MsSQL);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex.InnerException);
            }
            return _depots;
        }

        /// <summary>
        /// Return a depot with the maximum depot number
        /// </summary>
        public static Depot GetMaxNumber()
        {
            Depot _depot = null;
            try
            {
                using (SqlConnection _conn = new SqlConnection(MsSQLConnection.Connect().ConnectionString))
                {
                    _conn.Open();

                    // MAX returns a single row even when the table is empty, and its value is then
                    // NULL.
                    using (SqlCommand _cmd = new SqlCommand(string.Format(@"SELECT MAX(Number) FROM Depots"), _conn))
                    {
                        using (SqlDataReader _reader = _cmd.ExecuteReader())
                        {
                            _depot = new Depot();

                            if (_reader.HasRows)
                            {
                                // The first pass of the loop reads that single row, and break ends
                                // the loop.
                                foreach (var item in _reader)
                                {
                                    // A NULL reads as empty text and gives Number 0, while a
                                    // maximum of 17 gives 17. The value is parsed with int.Parse,
                                    // so the full int range is accepted, unlike the short-based
                                    // maxima in the truck, vessel and customer repositories.
                                    if (!string.IsNullOrEmpty(_reader[0].ToString()))
                                    {
                                        _depot.Number = int.Parse(_reader[0].ToString());
                                    }
                                    else
                                    {
                                        _depot.Number = 0;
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
            return _depot;
        }

        /// <summary>
        /// Check if a duplicate exists already
        /// </summary>
        /// <param name="d">The depot</param>
        public static bool DuplicatesExist(Depot d)
        {
            // Stays true until a query that returns no rows shows there is no clash.
            bool _exists = true;
            try
            {

                using (SqlConnection _conn = new SqlConnection(MsSQLConnection.Connect().ConnectionString))
                {
                    _conn.Open();

                    // Matches any other depot with the same Number. Depot 3 with Number 7 clashes
                    // with any row numbered 7 whose DepotID is not 3. Both values are put into the
                    // statement as text.
                    using (SqlCommand _cmd = new SqlCommand(@"SELECT DepotID FROM Depots WHERE DepotID != " + d.DepotID + " AND Number = " + d.Number, _conn))
                    {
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
        /// Save a depot.
        /// </summary>
        public static int Save(Depot d)
        {
            // Errors from Connect or the connection constructor happen outside the try and are not
            // rewrapped.
            using (SqlConnection _conn = new SqlConnection(MsSQLConnection.Connect().ConnectionString))
            {
                try
                {
                    _conn.Open();

                    // An unchanged depot runs no SQL, and its existing DepotID is returned.
                    if (d.HasChanges)
                    {
                        StringBuilder _query = new StringBuilder();
                        // Depots.Update appends the insert or update SQL for d to _query.
                        new Depots().Update(_query, d, DatabaseType.MsSQL);

                        using (SqlCommand _cmd = new SqlCommand(_query.ToString(), _conn))
                        {
                            // A new depot takes its ID from the first column of the first returned
                            // row. If no row comes back, the ID stays 0.
                            if (d.DepotID == 0)
                            {
                                using (SqlDataReader _reader = _cmd.ExecuteReader())
                                {
                                    if (_reader.HasRows)
                                    {
                                        foreach (var item in _reader)
                                        {
                                            d.DepotID = Int32.Parse(_reader[0].ToString());
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // An existing depot is updated in place, and the affected-row
                                // count is ignored.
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
            // The ID set on d is returned, so the caller's object and the result match.
            return d.DepotID;
        }
    }
}
