/*
 * Loads and saves rows of the ErrorCodes table, each method with its own connection from
 * MySQLConnection.Connect() that is disposed on return. Rows are mapped by ErrorCodes().Populate,
 * and ErrorCodes().Update writes the save statement. An insert reads the new ErrorCodeID from the
 * first column of that statement's result. Failures are rethrown as a plain Exception with the
 * caught message and inner exception.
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
    public class MySQLErrorCodeRepository
    {

        #region ErrorCode

        /// <summary>
        /// With showAllRecords false, only rows with IsDeleted = 0 are returned. The collection is
        /// non-null on success and empty when no row matches.
        /// </summary>
        public static ObservableCollection<ErrorCode> GetErrorCodes( bool showAllRecords )
        {
            ObservableCollection<ErrorCode> _c = null;

            try
            {
                using ( MySqlConnection con = new MySqlConnection( MySQLConnection.Connect().ConnectionString ) )
                {
                    MySqlCommand cmd = con.CreateCommand();
                    // For example, false gives "SELECT * FROM ErrorCodes WHERE IsDeleted = 0".
                    cmd.CommandText = "SELECT * FROM ErrorCodes " + ( !showAllRecords ? "WHERE IsDeleted = 0" : string.Empty );
                    con.Open();
                    using ( MySqlDataReader reader = cmd.ExecuteReader() )
                    {
                        _c = new ObservableCollection<ErrorCode>();
                        if ( reader.HasRows )
                        {
                            new ErrorCodes().Populate( reader, _c, DatabaseType.MySQL );
                        }
                    }
                }
            }
            catch ( Exception ex )
            {
                throw new Exception( ex.Message, ex.InnerException );
            }

            return _c;
        }


        /// <summary>
        /// When HasChanges is false nothing runs, and the existing ErrorCodeID is returned.
        /// </summary>
        public static int Save( ErrorCode e )
        {
            try
            {
                using ( MySqlConnection con = new MySqlConnection( MySQLConnection.Connect().ConnectionString ) )
                {
                    con.Open();
                    if ( e.HasChanges )
                    {
                        MySqlCommand cmd = con.CreateCommand();
                        System.Text.StringBuilder bld = new System.Text.StringBuilder();
                        new ErrorCodes().Update( bld, e, DatabaseType.MySQL );
                        cmd.CommandText = bld.ToString();
                        // An ErrorCodeID of 0 marks a new row. The first column of the first
                        // result row is parsed as its ID, and the ID stays 0 if no row is
                        // returned. Any other ID runs the statement as an update.
                        if ( e.ErrorCodeID == 0 )
                        {
                            using ( MySqlDataReader reader = cmd.ExecuteReader() )
                            {
                                if ( reader.HasRows )
                                {
                                    foreach ( var f in reader )
                                    {
                                        e.ErrorCodeID = Int32.Parse( reader[0].ToString() );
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
            return e.ErrorCodeID;
        }
        #endregion
    }
}
