/*
 * Reads, numbers, checks and saves vessel rows in SQL Server with static methods. Each method
 * opens and disposes its own connection from MsSQLConnection.Connect. The Vessels helper maps rows
 * and builds the insert or update SQL; this class adds the list, max and duplicate queries, binds
 * VesselName as a parameter and reads back new IDs. A caller can fetch the highest
 * TransshipTankerId, check for a clash on that number or on the name and then call Save, but each
 * call reads the table on its own. Failures are rethrown as a new Exception with the original
 * message and inner exception.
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
    public class MsSQLVesselRepository
    {
        /// <summary>
        /// Return a collection of all the Vessels in the database
        /// </summary>
        /// <param name="showAllRecords">To include deleted or not</param>
        public static ObservableCollection<Vessel> GetVessels(bool showAllRecords)
        {
            ObservableCollection<Vessel> _vessels = null;
            try
            {
                using (SqlConnection _conn = new SqlConnection(MsSQLConnection.Connect().ConnectionString))
                {
                    _conn.Open();

                    // Leaves out rows whose IsDeleted is not 0 unless showAllRecords is true, in
                    // which case no WHERE clause is added.
                    using (SqlCommand _cmd = new SqlCommand(@"SELECT * FROM Vessels " + (showAllRecords ? string.Empty : @"WHERE IsDeleted = 0"), _conn))
                    {
                        using (SqlDataReader _reader = _cmd.ExecuteReader())
                        {
                            // Created after the reader opens, so a query with no rows returns an
                            // empty collection, never null.
                            _vessels = new ObservableCollection<Vessel>();
                            if (_reader.HasRows)
                            {
                                // Vessels.Populate maps each row into _vessels.
                                new Vessels().Populate(_reader, _vessels, DatabaseType.MsSQL);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex.InnerException);
            }
            return _vessels;
        }

        /// <summary>
        /// Return a vessel with the maximum tanker Id number
        /// </summary>
        public static Vessel GetMaxTransshipTankerId()
        {
            Vessel _vessel = null;
            try
            {
                using (SqlConnection _conn = new SqlConnection(MsSQLConnection.Connect().ConnectionString))
                {
                    _conn.Open();

                    // MAX returns one row even when the table is empty, with NULL as its value.
                    using (SqlCommand _cmd = new SqlCommand(string.Format(@"SELECT MAX(TransshipTankerId) FROM Vessels"), _conn))
                    {
                        using (SqlDataReader _reader = _cmd.ExecuteReader())
                        {
                            _vessel = new Vessel();

                            if (_reader.HasRows)
                            {
                                // Only the first row is read, and break ends the loop.
                                foreach (var item in _reader)
                                {
                                    // A NULL reads as empty text and gives TransshipTankerId 0,
                                    // while a maximum of 12 gives 12. short.Parse throws on values
                                    // above 32767, and the catch rewraps that error.
                                    if (!string.IsNullOrEmpty(_reader[0].ToString()))
                                    {
                                        _vessel.TransshipTankerId = short.Parse(_reader[0].ToString());
                                    }
                                    else
                                    {
                                        _vessel.TransshipTankerId = 0;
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
            return _vessel;
        }

        /// <summary>
        /// Check if a duplicate tanker id or vessel name exist
        /// </summary>
        /// <param name="v">The vessel</param>
        public static bool DuplicatesExist(Vessel v)
        {
            // Stays true until the query comes back with no rows.
            bool _exists = true;
            try
            {
                // VesselName is read once and bound below as a parameter.
                string _vesselName = v.VesselName;
                using (SqlConnection _conn = new SqlConnection(MsSQLConnection.Connect().ConnectionString))
                {
                    _conn.Open();

                    // A clash is any other vessel that shares either value. Vessel 2 with
                    // TransshipTankerId 6 clashes with any row whose ID is not 2 and whose
                    // TransshipTankerId is 6 or whose name equals vessel 2's. The tanker ID goes
                    // into the statement as text.
                    using (SqlCommand _cmd = new SqlCommand(@"SELECT VesselID FROM Vessels WHERE VesselID != " + v.VesselID +
                        "  AND ( TransshipTankerId = " + v.TransshipTankerId + " OR VesselName = @VesselName )", _conn))
                    {
                        // A vessel with no VesselName is sent as NULL, which matches no row, so only
                        // the TransshipTankerId clash is checked.
                        _cmd.Parameters.AddWithValue("@VesselName", (object)_vesselName ?? DBNull.Value);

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
        /// Save a vessel. If the ID is 0 then get back the ID
        /// </summary>
        /// <param name="v">The vessel</param>
        public static int Save(Vessel v)
        {
            // Errors from building the connection happen outside the try and are not rewrapped.
            using (SqlConnection _conn = new SqlConnection(MsSQLConnection.Connect().ConnectionString))
            {
                try
                {
                    _conn.Open();

                    // An unchanged vessel runs no SQL, and its current VesselID is returned.
                    if (v.HasChanges)
                    {
                        StringBuilder _query = new StringBuilder();
                        // Vessels.Update appends the insert or update SQL for v to _query.
                        new Vessels().Update(_query, v, DatabaseType.MsSQL);

                        using (SqlCommand _cmd = new SqlCommand(_query.ToString(), _conn))
                        {
                            // @VesselName is bound whatever statement Update produced. A null name
                            // is passed as it is, not converted to DBNull.Value as in
                            // DuplicatesExist.
                            _cmd.Parameters.AddWithValue("@VesselName", v.VesselName);
                            // For a new vessel, the first column of the first returned row is
                            // parsed as VesselID. If no row comes back, the ID stays 0.
                            if (v.VesselID == 0)
                            {
                                using (SqlDataReader _reader = _cmd.ExecuteReader())
                                {
                                    if (_reader.HasRows)
                                    {
                                        foreach (var item in _reader)
                                        {
                                            v.VesselID = Int32.Parse(_reader[0].ToString());
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Updates an existing vessel, and the affected-row count is not
                                // used.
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
            // The ID is set on v in place, so the caller's object and the returned value agree.
            return v.VesselID;
        }
    }
}
