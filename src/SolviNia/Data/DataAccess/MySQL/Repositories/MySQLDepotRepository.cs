/*
 * Reads and writes rows of the Depots table through static methods, each of which opens and
 * disposes its own connection from MySQLConnection.Connect(). Reader rows become Depot objects
 * through Depots().Populate, and Depots().Update builds the save statement. A saved new row takes
 * its DepotID from the first column of the statement's result. GetMaxNumber and DuplicatesExist
 * work on the depot Number. GetReloadDepots runs query text supplied by Depots().GetReloadDepots()
 * and maps the rows the same way as GetDepots. Any failure is rethrown as a plain Exception with
 * the caught message and inner exception.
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
    public class MySQLDepotRepository
    {

        #region Depot

        /// <summary>
        /// With showAllRecords false, only rows whose IsDeleted is 0 are returned. The collection
        /// is non-null on success and empty when nothing matches.
        /// </summary>
        public static ObservableCollection<Depot> GetDepots( bool showAllRecords )
        {
            ObservableCollection<Depot> _depots = null;

            try
            {
                using ( MySqlConnection con = new MySqlConnection( MySQLConnection.Connect().ConnectionString ) )
                {
                    MySqlCommand cmd = con.CreateCommand();
                    // For example, false gives "SELECT * FROM Depots WHERE IsDeleted = 0;" and
                    // true gives "SELECT * FROM Depots ;".
                    cmd.CommandText = "SELECT * FROM Depots " + ( !showAllRecords ? "WHERE IsDeleted = 0" : string.Empty ) + ";";
                    con.Open();
                    using ( MySqlDataReader reader = cmd.ExecuteReader() )
                    {
                        _depots = new ObservableCollection<Depot>();
                        if (reader.HasRows)
                        {
                            new Depots().Populate(reader, _depots, DatabaseType.MySQL);
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
                throw new Exception( ex.Message, ex.InnerException );
            }

            return _depots;
        }


        /// <summary>
        /// Unlike a null result, this always returns a Depot on success, with Number set to the
        /// highest depot number, or 0 when the table is empty.
        /// </summary>
        public static Depot GetMaxNumber()
        {
            Depot _d = null;

            try
            {
                using ( MySqlConnection con = new MySqlConnection( MySQLConnection.Connect().ConnectionString ) )
                {
                    MySqlCommand cmd = con.CreateCommand();
                    // MAX over an empty table yields one NULL row. Its ToString is an empty
                    // string, which is what sends the code to the branch that sets Number to 0.
                    cmd.CommandText = "SELECT MAX(Number) FROM Depots;";
                    con.Open();
                    using ( MySqlDataReader reader = cmd.ExecuteReader() )
                    {
                        _d = new Depot();
                        if ( reader.HasRows )
                        {
                            // Only the first row is read; the break below ends the loop after it.
                            // For example, with depot numbers 3, 7 and 12, Number becomes 12.
                            foreach ( var f in reader )
                            {
                                if ( !string.IsNullOrEmpty( reader[0].ToString() ) )
                                    _d.Number = int.Parse( reader[0].ToString() );
                                else
                                    _d.Number = 0;

                                break;
                            }
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
                throw new Exception( ex.Message, ex.InnerException );
            }

            return _d;
        }


        /// <summary>
        /// Returns true when a depot with a different DepotID already has this Number, so an
        /// existing depot never counts as its own duplicate. A new depot with ID 0 is compared
        /// against every row whose ID is not 0.
        /// </summary>
        public static bool DuplicatesExist( Depot d )
        {
            // The result starts as true and is cleared only when the query succeeds with no rows.
            bool _result = true;

            try
            {
                using ( MySqlConnection con = new MySqlConnection( MySQLConnection.Connect().ConnectionString ) )
                {
                    MySqlCommand cmd = con.CreateCommand();
                    cmd.CommandText = "SELECT DepotID FROM Depots WHERE DepotID != @DepotID AND Number = @Number";
                    cmd.Parameters.AddWithValue( "@DepotID", d.DepotID );
                    cmd.Parameters.AddWithValue( "@Number", d.Number );
                    con.Open();
                    using ( MySqlDataReader reader = cmd.ExecuteReader() )
                    {
                        if ( !reader.HasRows )
                            _result = false;
                    }
                }
            }
            catch ( Exception ex )
            {
                throw new Exception( ex.Message, ex.InnerException );
            }

            return _result;
        }


        /// <summary>
        /// Nothing is written when HasChanges is false, and the current DepotID is returned as it
        /// is.
        /// </summary>
        public static int Save( Depot d )
        {
            try
            {
                using ( MySqlConnection con = new MySqlConnection( MySQLConnection.Connect().ConnectionString ) )
                {
                    con.Open();
                    if ( d.HasChanges )
                    {
                        MySqlCommand cmd = con.CreateCommand();
                        System.Text.StringBuilder bld = new System.Text.StringBuilder();
                        new Depots().Update( bld, d, DatabaseType.MySQL );
                        cmd.CommandText = bld.ToString();
                        // A DepotID of 0 means an insert. The built statement is read as a query,
                        // and the first column of its first row becomes the new ID; without a row,
                        // the ID stays 0. Any other ID runs the statement as an update.
                        if ( d.DepotID == 0 )
                        {
                            using ( MySqlDataReader reader = cmd.ExecuteReader() )
                            {
                                if ( reader.HasRows )
                                {
                                    foreach ( var f in reader )
                                    {
                                        d.DepotID = Int32.Parse( reader[0].ToString() );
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
            // Returns the new ID after an insert, or the unchanged ID after an update or a skipped
            // save.
            return d.DepotID;
        }

        /// <summary>
        /// Which depots come back is decided entirely by the SQL that Depots().GetReloadDepots()
        /// returns. An empty result still yields an empty collection rather than null.
        /// </summary>
        public static ObservableCollection<Depot> GetReloadDepots()
        {
            ObservableCollection<Depot> _depots = null;

            try
            {
                using ( MySqlConnection con = new MySqlConnection( MySQLConnection.Connect().ConnectionString ) )
                {
                    MySqlCommand cmd = con.CreateCommand();
                    cmd.CommandText = new Depots().GetReloadDepots();
                    con.Open();
                    using ( MySqlDataReader reader = cmd.ExecuteReader() )
                    {
                        _depots = new ObservableCollection<Depot>();
                        if (reader.HasRows)
                        {
                            new Depots().Populate(reader, _depots, DatabaseType.MySQL);
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
                throw new Exception( ex.Message, ex.InnerException );
            }

            return _depots;
        }
        #endregion
    }
}
