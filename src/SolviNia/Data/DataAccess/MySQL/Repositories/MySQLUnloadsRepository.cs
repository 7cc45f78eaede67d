using LanviTia.Generic.Business.Model;
using LanviTia.Generic.Data.DataAccess.MySQL;
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Data.DataAccess.Common;
using MySql.Data.MySqlClient;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Text;

namespace LanviTia.SolviNia.Data.DataAccess.MySQL.Repositories
{
    /// <summary>
    /// Static repository for unloads; each call uses its own connection.
    /// </summary>
    public class MySQLUnloadsRepository
    {
        #region Data Access Interface

        /// <summary>This interface method will return Unloads contained in an observable collection</summary>
        /// <returns>Returns a Unloads observable collection of the available Unloads rows</returns>
        public static ObservableCollection<Unload> GetUnloads()
        {
            ObservableCollection<Unload> unloads = null;

            try
            {
                using (MySqlConnection conn = new MySqlConnection(MySQLConnection.Connect().ConnectionString))
                {
                    MySqlCommand CMD = conn.CreateCommand();
                    CMD.CommandText = "SELECT * FROM Unloads;";
                    conn.Open();
                    using (MySqlDataReader reader = CMD.ExecuteReader())
                    {
                        // Always created before the row check, so an empty result gives an empty
                        // collection, not null.
                        unloads = new ObservableCollection<Unload>();
                        if (reader.HasRows)
                        {
                            new Unloads().Populate(reader, unloads, DatabaseType.MySQL);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e.InnerException);
            }

            return unloads;
        }

        /// <summary>This interface method will return Unloads for a specific tour request contained in an observable collection</summary>
        /// <param name="tourRequestID">This is the tour request id to use when filtering the select statements</param>
        /// <returns>Returns a Unloads observable collection of the available Unloads rows</returns>
        public static ObservableCollection<Unload> GetTourRequestUnloads(int tourRequestID)
        {
            ObservableCollection<Unload> unloads = null;
            try
            {
                using (MySqlConnection conn = new MySqlConnection(MySQLConnection.Connect().ConnectionString))
                {
                    MySqlCommand CMD = conn.CreateCommand();
                    // Only these three columns are selected, so the rows are filled by
                    // PopulateTourRequestUnload rather than the full Populate.
                    CMD.CommandText = "SELECT u.TourRequestID,u.UnloadID,u.UnloadStartDate FROM solvinia.Unloads u " +
                    " JOIN solvinia.TourRequests t ON t.TourRequestID = u.TourRequestID " +
                    " WHERE t.TourRequestID = " + tourRequestID.ToString() + " ORDER BY u.UnloadStartDate;";
                    conn.Open();
                    using (MySqlDataReader reader = CMD.ExecuteReader())
                    {
                        unloads = new ObservableCollection<Unload>();
                        if (reader.HasRows)
                        {
                            new Unloads().PopulateTourRequestUnload(reader, unloads, DatabaseType.MySQL);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e.InnerException);
            }

            return unloads;
        }


        /// <summary>This interface method will return Unloads for a specific vessel contained in an observable collection</summary>
        /// <param name="vesselID">This is the vessel id to use when filtering the select statements</param>
        /// <returns>Returns a Unloads observable collection of the available Unloads rows</returns>
        public static ObservableCollection<Unload> GetUnloads(int vesselID)
        {
            ObservableCollection<Unload> unloads = null;

            try
            {
                using (MySqlConnection conn = new MySqlConnection(MySQLConnection.Connect().ConnectionString))
                {
                    MySqlCommand CMD = conn.CreateCommand();
                    // The statement for this vessel is built by the Unloads helper, so the filter
                    // lives there.
                    CMD.CommandText = new Unloads().GetUnloads(vesselID);
                    conn.Open();
                    using (MySqlDataReader reader = CMD.ExecuteReader())
                    {
                        unloads = new ObservableCollection<Unload>();
                        if (reader.HasRows)
                        {
                            new Unloads().Populate(reader, unloads, DatabaseType.MySQL);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e.InnerException);
            }

            return unloads;
        }

        /// <summary>This interface method will update the selected Unloads for reloading within one transaction</summary>
        /// <param name="uns">The Unloads to update; only those with a selected volume are saved.</param>
        /// <returns>Returns true when the update has been committed</returns>
        public static bool ReloadUpdate(ICollection<Unload> uns)
        {
            bool retVal = false;

            try
            {
                using (MySqlConnection conn = new MySqlConnection(MySQLConnection.Connect().ConnectionString))
                {
                    try
                    {
                        conn.Open();
                        MySqlCommand CMD1 = conn.CreateCommand();
                        // Transaction control is sent as plain SQL, so every later command must
                        // use this same open connection to belong to it.
                        CMD1.CommandText = "START TRANSACTION;";
                        CMD1.ExecuteNonQuery();

                        MySqlCommand CMD2 = conn.CreateCommand();
                        StringBuilder sb = new StringBuilder();
                        // Unloads whose SelectVolume is not true are skipped; if none are
                        // selected, an empty transaction is committed and true is returned.
                        foreach (Unload un in uns.Where(un => un.SelectVolume == true))
                        {
                            new Unloads().ReloadUpdate(sb, un, DatabaseType.MySQL);
                            CMD2.CommandText = sb.ToString();
                            CMD2.ExecuteNonQuery();
                            // The builder is cleared so each statement holds only the current
                            // unload's update.
                            sb.Clear();
                        }
                        MySqlCommand CMD3 = conn.CreateCommand();
                        CMD3.CommandText = "COMMIT;";
                        CMD3.ExecuteNonQuery();

                        // Set only after COMMIT succeeds; any failure ends in an exception, so
                        // false is never actually returned.
                        retVal = true;

                    }
                    catch (Exception e)
                    {
                        // A failure after the connection opened sends ROLLBACK on it so no
                        // partial update is kept.
                        if (conn.State == ConnectionState.Open)
                        {
                            MySqlCommand CMD = conn.CreateCommand();
                            CMD.CommandText = "ROLLBACK;";
                            CMD.ExecuteNonQuery();
                        }

                        throw new Exception(e.Message, e.InnerException);
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e.InnerException);
            }

            return retVal;
        }

        #endregion
    }
}
