/*
 * Checks whether a CSV file name is already recorded, and saves a tour request together with its
 * routes and unloads. The save runs on a single connection inside a manual START TRANSACTION, with
 * COMMIT or ROLLBACK. The request is written first, so that its ID can be stamped onto every route
 * and unload before they are written. Whether the work is committed depends on melvoDor or on the
 * result of ProcessWebRequest.Update. On rollback or on any failure, the in-memory IDs of rows
 * inserted by the call are restored, and ProcessStatus is marked Failed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using MySql.Data.MySqlClient;
using LanviTia.Generic.Data.DataAccess.MySQL;
using LanviTia.Generic.Business.Model;
using LanviTia.SolviNia.Data.DataAccess.Common;
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Business.WebServices;

namespace LanviTia.SolviNia.Data.DataAccess.MySQL.Repositories
{
    public class MySQLTourRequestRepository
    {
        #region TourRequest
        /// <summary>
        /// Returns true when at least one TourRequests row has exactly this CSVFilename. A null
        /// name is compared as an empty string.
        /// </summary>
        public static bool Exists( string cSVFileName )
        {
            // The result starts as true, so it becomes false only after a successful query that
            // finds no rows.
            bool _result = true;

            try
            {
                using (MySqlConnection con = new MySqlConnection(MySQLConnection.Connect().ConnectionString))
                {
                    MySqlCommand cmd = con.CreateCommand(); 
                    cmd.CommandText = "SELECT CSVFilename FROM TourRequests WHERE CSVFilename = @CSVFilename;";
                    cmd.Parameters.AddWithValue("@CSVFilename", cSVFileName ?? string.Empty);
                    con.Open();
                    using (MySqlDataReader reader = cmd.ExecuteReader())
                    {
                        if (!reader.HasRows)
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
        /// Saves a tour request, its routes and its unloads in one transaction. With melvoDor it
        /// commits straight away. Otherwise it commits only when ProcessWebRequest.Update succeeds,
        /// and if that returns false it rolls back and sets ProcessStatus to 1.
        /// </summary>
        public static int Save( TourRequest tr, Company c, List<Error> _er, List<Depot> _d, string cSVFileName, string logoEmail, string processedFullFileName, string defaultImportPath, bool melvoDor )
        {
            // What the save inserts gets its ID 0 back when the transaction is rolled back.
            int tourRequestID = tr.TourRequestID;
            // These lists are captured before anything is written, so they hold only the routes
            // and unloads this call will insert. For example, with route IDs 0, 15 and 0, two
            // routes are listed. After a rollback those two go back to 0, while route 15 keeps its
            // ID.
            List<Route> newRoutes = tr.Routes.Where( r => r.RouteID == 0 ).ToList();
            List<Unload> newUnloads = tr.Unloads.Where( u => u.UnloadID == 0 ).ToList();
            try
            {
                using ( MySqlConnection con = new MySqlConnection( MySQLConnection.Connect().ConnectionString ) )
                {
                    try
                    {
                        con.Open();
                        // The transaction is opened with a plain statement. Every later command is
                        // created from the same con, so all writes belong to this one transaction
                        // until COMMIT or ROLLBACK.
                        MySqlCommand comStartTran = con.CreateCommand();
                        comStartTran.CommandText = "START TRANSACTION;";
                        comStartTran.ExecuteNonQuery();

                        //Tour Requests
                        MySqlCommand cmd = con.CreateCommand();
                        System.Text.StringBuilder bld = new System.Text.StringBuilder();
                        new TourRequests().Update( bld, tr, DatabaseType.MySQL );
                        cmd.CommandText = bld.ToString();
                        // A TourRequestID of 0 means an insert; the new ID is parsed from the
                        // first column of the first result row. An existing request is updated
                        // instead.
                        if ( tr.TourRequestID == 0 )
                        {
                            using ( MySqlDataReader reader = cmd.ExecuteReader() )
                            {
                                if ( reader.HasRows )
                                {
                                    foreach ( var f in reader )
                                    {
                                        tr.TourRequestID = Int32.Parse( reader[0].ToString() );
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            cmd.ExecuteNonQuery();
                        }

                        //Routes
                        foreach ( var r in tr.Routes )
                        {
                            System.Text.StringBuilder bldd = new System.Text.StringBuilder();
                            // The request ID is copied onto each route after the request is saved,
                            // so routes of a new request receive its freshly assigned ID.
                            r.TourRequestID = tr.TourRequestID;
                            new Routes().Update( bldd, r, DatabaseType.MySQL );
                            // The same command object is reused, and each route's statement
                            // replaces the previous text. A route with ID 0 is inserted and takes
                            // its new ID from the result; the others are updated.
                            cmd.CommandText = bldd.ToString();
                            if ( r.RouteID == 0 )
                            {
                                using ( MySqlDataReader reader = cmd.ExecuteReader() )
                                {
                                    if ( reader.HasRows )
                                    {
                                        foreach ( var f in reader )
                                        {
                                            r.RouteID = Int32.Parse( reader[0].ToString() );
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

                        //Unloads
                        foreach ( var u in tr.Unloads )
                        {
                            System.Text.StringBuilder bldd = new System.Text.StringBuilder();
                            // Each unload is stamped with the request's current ID, so that it
                            // carries the ID assigned above when the request was new.
                            u.TourRequestID = tr.TourRequestID;
                            new Unloads().Update( bldd, u, DatabaseType.MySQL );
                            cmd.CommandText = bldd.ToString();
                            // The command is reused for every unload, so clearing it drops the
                            // previous unload's values before this unload's seven parameters are
                            // added.
                            cmd.Parameters.Clear();
                            // These values travel as named parameters rather than inside the built
                            // text. Their names must match the placeholders in the SQL that
                            // Unloads().Update writes.
                            cmd.Parameters.AddWithValue( "@TransshipVesselId", u.TransshipVesselId );
                            cmd.Parameters.AddWithValue( "@QualfTransshipVesselId", u.QualfTransshipVesselId );
                            cmd.Parameters.AddWithValue( "@TransshipVesselRegNo", u.TransshipVesselRegNo );
                            cmd.Parameters.AddWithValue( "@QualfTransShip", u.QualfTransShip );
                            cmd.Parameters.AddWithValue( "@PartOrFullUnload", u.PartOrFullUnload );
                            cmd.Parameters.AddWithValue( "@ProductNo", u.ProductNo );
                            cmd.Parameters.AddWithValue( "@QualfProduct", u.QualfProduct );
                            if ( u.UnloadID == 0 )
                            {
                                using ( MySqlDataReader reader = cmd.ExecuteReader() )
                                {
                                    if ( reader.HasRows )
                                    {
                                        foreach ( var f in reader )
                                        {
                                            u.UnloadID = Int32.Parse( reader[0].ToString() );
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

                        // With melvoDor set, the work is committed without calling
                        // ProcessWebRequest.Update.
                        if (melvoDor)
                        {
                            MySqlCommand comCommit = con.CreateCommand();
                            comCommit.CommandText = "COMMIT;";
                            comCommit.ExecuteNonQuery();
                        }
                        else
                        {
                            // The web update runs while the transaction is still open, so the
                            // database rows are kept only if it returns true. An exception thrown
                            // from it lands in the catch below, which rolls the transaction back.
                            if (ProcessWebRequest.Update(c, tr, _er, _d, cSVFileName, logoEmail, processedFullFileName, defaultImportPath))
                            {
                                MySqlCommand comCommit = con.CreateCommand();
                                comCommit.CommandText = "COMMIT;";
                                comCommit.ExecuteNonQuery();
                            }
                            else
                            {
                                MySqlCommand comUndo = con.CreateCommand();
                                comUndo.CommandText = "ROLLBACK;";
                                comUndo.ExecuteNonQuery();
                                // After the rollback, the objects are put back to match the
                                // database. The request takes back the ID it had on entry, which
                                // is 0 for a new request, and every route and unload inserted here
                                // returns to ID 0.
                                tr.ProcessStatus = (short)ProcessStatus.Failed;
                                tr.TourRequestID = tourRequestID;
                                newRoutes.ForEach( r => r.RouteID = 0 );
                                newUnloads.ForEach( u => u.UnloadID = 0 );
                            }
                        }
                    }
                    catch ( Exception ex )
                    {
                        //undo the transaction, if the connection ever opened
                        if ( con.State == ConnectionState.Open )
                        {
                            // The rollback runs only when the connection is open, because a
                            // failure in con.Open leaves no transaction to undo.
                            MySqlCommand comUndo = con.CreateCommand();
                            comUndo.CommandText = "ROLLBACK;";
                            comUndo.ExecuteNonQuery();
                        }
                        // The in-memory state is reset just as in the rollback branch above,
                        // before the error is rethrown to the outer catch.
                        tr.ProcessStatus = (short)ProcessStatus.Failed;
                        tr.TourRequestID = tourRequestID;
                        newRoutes.ForEach( r => r.RouteID = 0 );
                        newUnloads.ForEach( u => u.UnloadID = 0 );
                        throw new Exception( ex.Message, ex.InnerException );
                    }
                }
            }
            catch ( Exception ex )
            {
                // This catch also receives failures from building the connection, which happen
                // before the inner try, so ProcessStatus is marked Failed on every error path.
                tr.ProcessStatus = (short)ProcessStatus.Failed;
                throw new Exception( ex.Message, ex.InnerException );
            }

            // Returns the new or existing request ID after a commit, or the ID the request had on
            // entry after a rollback.
            return tr.TourRequestID;
        }
        #endregion
    }
}
