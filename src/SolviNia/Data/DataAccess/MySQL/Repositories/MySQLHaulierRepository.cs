/*
 * Loads and saves rows of the Hauliers table, each method with its own connection from
 * MySQLConnection.Connect() that is disposed on return. Hauliers().Populate turns reader rows into
 * Haulier objects, and Hauliers().Update writes the save statement. An insert reads the new
 * HaulierID from the first column of that statement's result. Failures are rethrown as a plain
 * Exception with the caught message and inner exception.
 */
using System;
using System.Collections.ObjectModel;
using System.Text;
using MySql.Data.MySqlClient;
using LanviTia.Generic.Data.DataAccess.MySQL;
using LanviTia.Generic.Business.Model;
using LanviTia.SolviNia.Data.DataAccess.Common;
using LanviTia.SolviNia.Business.Model;

namespace LanviTia.SolviNia.Data.DataAccess.MySQL.Repositories
{
    public class MySQLHaulierRepository
    {

        #region Haulier

        /// <summary>
        /// With showAllRecords false, only rows whose HaulierIsDeleted is 0 are returned. The
        /// collection is non-null on success and empty when no row matches.
        /// </summary>
        public static ObservableCollection<Haulier> GetHauliers( bool showAllRecords )
        {
            ObservableCollection<Haulier> _h = null;

            try
            {
                using ( MySqlConnection con = new MySqlConnection( MySQLConnection.Connect().ConnectionString ) )
                {
                    MySqlCommand cmd = con.CreateCommand();
                    // For example, false gives "SELECT * FROM Hauliers WHERE HaulierIsDeleted =
                    // 0".
                    cmd.CommandText = "SELECT * FROM Hauliers " + ( !showAllRecords ? "WHERE HaulierIsDeleted = 0" : string.Empty );
                    con.Open();
                    using ( MySqlDataReader reader = cmd.ExecuteReader() )
                    {
                        _h = new ObservableCollection<Haulier>();
                        if (reader.HasRows)
                        {
                            new Hauliers().Populate(reader, _h, DatabaseType.MySQL);
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
                throw new Exception( ex.Message, ex.InnerException );
            }

            return _h;
        }


        /// <summary>
        /// When HasChanges is false no statement is run, and the current HaulierID is returned.
        /// </summary>
        public static int Save( Haulier h )
        {
            try
            {
                using ( MySqlConnection con = new MySqlConnection( MySQLConnection.Connect().ConnectionString ) )
                {
                    con.Open();
                    if ( h.HasChanges )
                    {
                        MySqlCommand cmd = con.CreateCommand();
                        System.Text.StringBuilder bld = new System.Text.StringBuilder();
                        new Hauliers().Update( bld, h, DatabaseType.MySQL );
                        cmd.CommandText = bld.ToString();
                        // A HaulierID of 0 means an insert, whose first result column becomes the
                        // new ID; the ID stays 0 if no row comes back. Any other ID runs the
                        // statement as an update.
                        if ( h.HaulierID == 0 )
                        {
                            using ( MySqlDataReader reader = cmd.ExecuteReader() )
                            {
                                if ( reader.HasRows )
                                {
                                    foreach ( var f in reader )
                                    {
                                        h.HaulierID = Int32.Parse( reader[0].ToString() );
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
                throw new Exception( ex.Message, ex.InnerException );
            }
            // Returns the new ID after an insert, or the unchanged ID otherwise.
            return h.HaulierID;
        }
        #endregion
    }
}
