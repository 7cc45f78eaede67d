using LanviTia.Generic.Business.Model;
using LanviTia.Generic.Data.DataAccess.MySQL;
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Data.DataAccess.Common;
using MySql.Data.MySqlClient;
using System;
using System.Collections.ObjectModel;
using System.Text;

namespace LanviTia.SolviNia.Data.DataAccess.MySQL.Repositories
{
    /// <summary>
    /// Static repository for the Vessels table; every call uses a fresh connection.
    /// </summary>
    public class MySQLVesselRepository
    {
        #region Data Access Interface

        /// <summary>This interface method will return Vessel rows contained in an observable collection</summary>
        /// <param name="showAllRecords">Set this to true when you want to recieve all records that include deleted rows or false when you want non deleted rows only.</param>
        /// <returns>Returns a Vessel observable collection of the available Vessel rows</returns>
        public static ObservableCollection<Vessel> GetVessels(bool showAllRecords)
        {
            ObservableCollection<Vessel> vessels = null;

            try
            {
                using (MySqlConnection conn = new MySqlConnection(MySQLConnection.Connect().ConnectionString))
                {
                    MySqlCommand CMD = conn.CreateCommand();
                    // The soft-delete filter is left off when all records are requested.
                    CMD.CommandText = "SELECT * FROM Vessels " + (showAllRecords ? string.Empty : "WHERE IsDeleted = 0");
                    conn.Open();
                    using (MySqlDataReader reader = CMD.ExecuteReader())
                    {
                        vessels = new ObservableCollection<Vessel>();
                        if (reader.HasRows)
                        {
                            new Vessels().Populate(reader, vessels, DatabaseType.MySQL);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e.InnerException);
            }

            return vessels;
        }
        /// <summary>This interface method will return the vessels available for reloading contained in an observable collection</summary>
        /// <returns>Returns a Vessel observable collection of the available Vessel rows</returns>
        public static ObservableCollection<Vessel> GetReloadVessels()
        {
            ObservableCollection<Vessel> vessels = null;

            try
            {
                using (MySqlConnection conn = new MySqlConnection(MySQLConnection.Connect().ConnectionString))
                {
                    MySqlCommand CMD = conn.CreateCommand();
                    // Which vessels count as available for reloading is decided by the statement
                    // the Vessels helper builds.
                    CMD.CommandText = new Vessels().GetReloadVessels();
                    conn.Open();
                    using (MySqlDataReader reader = CMD.ExecuteReader())
                    {
                        // An empty result still gives an empty collection, never null.
                        vessels = new ObservableCollection<Vessel>();
                        if (reader.HasRows)
                        {
                            new Vessels().Populate(reader, vessels, DatabaseType.MySQL);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e.InnerException);
            }

            return vessels;
        }

        /// <summary>This will get the highest transship tanker id stored for the vessels</summary> 
        /// <returns>Returns a Vessel holding the highest transship tanker id</returns> 
        public static Vessel GetMaxTransshipTankerId()
        {
            Vessel vessel = null;
            try
            {
                using (MySqlConnection conn = new MySqlConnection(MySQLConnection.Connect().ConnectionString))
                {
                    MySqlCommand CMD = conn.CreateCommand();
                    // An empty table still gives one row with a NULL maximum.
                    CMD.CommandText = "SELECT MAX(TransshipTankerId) FROM Vessels";
                    conn.Open();
                    using (MySqlDataReader reader = CMD.ExecuteReader())
                    {
                        vessel = new Vessel();
                        if (reader.HasRows)
                        {
                            foreach (object obj in reader)
                            {
                                // A NULL maximum reads as an empty string, and no vessel is returned.
                                if (string.IsNullOrEmpty(reader[0].ToString()))
                                {
                                    vessel = null;
                                }
                                else
                                {
                                    // The maximum must fit in a short; a larger stored value makes
                                    // Parse throw.
                                    vessel.TransshipTankerId = Int16.Parse(reader[0].ToString());
                                }
                                // Only the single aggregate row is read.
                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e.InnerException);
            }

            return vessel;
        }
        /// <summary>This will see if the vessel being saved is a duplicate.  If it is a duplicate return true, else return false</summary> 
        /// <param name="v">A Vessel object</param>
        /// <returns>Returns a bool</returns>
        public static bool DuplicatesExist(Vessel v)
        {
            // Defaults to true, so it turns false only when the query ran and found no match.
            bool duplicates = true;
            try
            {
                using (MySqlConnection conn = new MySqlConnection(MySQLConnection.Connect().ConnectionString))
                {
                    MySqlCommand CMD = conn.CreateCommand();
                    // The vessel's own row is excluded so an edit does not match itself; a match
                    // on either the transship tanker id or the name counts as a duplicate.
                    CMD.CommandText = "SELECT VesselID FROM Vessels WHERE VesselID != " + v.VesselID.ToString() + 
                    "  AND ( TransshipTankerId = " + v.TransshipTankerId.ToString() + " OR VesselName = @VesselName )";
                    // The name is sent as a parameter; the numeric ids are placed in the text.
                    CMD.Parameters.AddWithValue("@VesselName", v.VesselName);
                    conn.Open();

                    using (MySqlDataReader reader = CMD.ExecuteReader())
                    {
                        if (!reader.HasRows)
                        {
                            duplicates = false;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e.InnerException);
            }
            return duplicates;
        }


        /// <summary>This will save the Vessel that is passed through</summary>
        /// <param name="v">A Vessel object</param>
        /// <returns>Returns the vessel id</returns>
        public static int Save(Vessel v)
        {

            try
            {
                using (MySqlConnection conn = new MySqlConnection(MySQLConnection.Connect().ConnectionString))
                {
                    conn.Open();
                    // Without changes no statement runs and the current id is returned.
                    if (v.HasChanges)
                    {
                        MySqlCommand CMD = conn.CreateCommand();
                        StringBuilder sb = new StringBuilder();

                        new Vessels().Update(sb, v, DatabaseType.MySQL);

                        CMD.CommandText = sb.ToString();
                        CMD.Parameters.AddWithValue("@VesselName", v.VesselName);

                        // For a new vessel, the first column of the first row returned by the
                        // insert is taken as the new id; with no row, the id stays 0.
                        if (v.VesselID == 0)
                        {
                            using (MySqlDataReader reader = CMD.ExecuteReader())
                            {
                                if (reader.HasRows)
                                {
                                    foreach (object obj in reader)
                                    {
                                        v.VesselID = Int32.Parse(reader[0].ToString());
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            CMD.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e.InnerException);
            }

            return v.VesselID;
        }

        #endregion
    }
}
