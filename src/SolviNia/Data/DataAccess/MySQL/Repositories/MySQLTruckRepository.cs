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
    /// Static repository for the Trucks table; every call opens its own connection, so nothing is
    /// shared or cached between calls.
    /// </summary>
    public class MySQLTruckRepository
    {
        #region Data Access Interface

        /// <summary>This interface method will return Truck rows contained in an observable collection</summary>
        /// <param name="showAllRecords">Set this to true when you want to recieve all records that include deleted rows or false when you want non deleted rows only.</param>
        /// <returns>Returns a Truck observable collection of the available Truck rows</returns>
        public static ObservableCollection<Truck> GetTrucks(bool showAllRecords)
        {
            ObservableCollection<Truck> trucks = null;

            try
            {
                using (MySqlConnection conn = new MySqlConnection(MySQLConnection.Connect().ConnectionString))
                {
                    MySqlCommand CMD = conn.CreateCommand();
                    // The filter is appended only when deleted rows are to be hidden, so true
                    // returns every row, including soft-deleted ones.
                    CMD.CommandText = "SELECT * FROM Trucks " + (showAllRecords ? string.Empty : "WHERE IsDeleted = 0");
                    conn.Open();
                    using (MySqlDataReader reader = CMD.ExecuteReader())
                    {
                        // Created before the row check, so a query with no rows returns an empty
                        // collection rather than null.
                        trucks = new ObservableCollection<Truck>();
                        if (reader.HasRows)
                        {
                            new Trucks().Populate(reader, trucks, DatabaseType.MySQL);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Rethrowing keeps only the message and the inner exception; the original
                // exception and its stack trace are not passed on.
                throw new Exception(e.Message, e.InnerException);
            }

            return trucks;
        }

        /// <summary>This will get the highest tanker id number stored for the trucks</summary> 
        /// <returns>Returns a Truck holding the highest tanker id number, or null when there is none</returns> 
        public static Truck GetMaxTankerIdNumber()
        {
            Truck truck = null;

            try
            {
                using (MySqlConnection conn = new MySqlConnection(MySQLConnection.Connect().ConnectionString))
                {
                    MySqlCommand CMD = conn.CreateCommand();
                    // MAX over an empty table still returns one row, holding NULL, so the reader
                    // always has a row here.
                    CMD.CommandText = "SELECT MAX(TankerIdNumber) FROM Trucks";
                    conn.Open();
                    using (MySqlDataReader reader = CMD.ExecuteReader())
                    {
                        truck = new Truck();
                        if (reader.HasRows)
                        {
                            foreach (object obj in reader)
                            {
                                // A NULL maximum reads back as an empty string, which is taken to
                                // mean no tanker id is in use, so no truck is returned.
                                if (string.IsNullOrEmpty(reader[0].ToString()))
                                {
                                    truck = null;
                                }
                                else
                                {
                                    // The value must fit in a short; a stored maximum above 32767
                                    // makes Parse throw an overflow exception.
                                    truck.TankerIdNumber = Int16.Parse(reader[0].ToString());
                                }
                                // Only the first row is read; an aggregate without GROUP BY never
                                // yields more.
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

            return truck;
        }

        /// <summary>This will see if the truck being saved is a duplicate.  If it is a duplicate return true, else return false</summary> 
        /// <param name="t">A Truck object</param>
        /// <returns>Returns a bool</returns>
        public static bool DuplicatesExist(Truck t)
        {
            // Starts as true, so the result turns false only after the query ran and found no
            // rows.
            bool duplicates = true;

            try
            {
                using (MySqlConnection conn = new MySqlConnection(MySQLConnection.Connect().ConnectionString))
                {
                    MySqlCommand CMD = conn.CreateCommand();
                    // Excluding the truck's own id lets an edited truck keep its own tanker id and
                    // registration; a new truck with id 0 is checked against every row, deleted
                    // ones included.
                    CMD.CommandText = "SELECT TruckID FROM Trucks WHERE TruckID != " + t.TruckID.ToString() + 
                    "  AND ( TankerIdNumber = " + t.TankerIdNumber.ToString() + " OR RegNumber = @RegNumber )";
                    // Only the registration number is sent as a parameter; both ids go into the
                    // text as numbers.
                    CMD.Parameters.AddWithValue("@RegNumber", t.RegNumber);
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

        /// <summary>This will save the Truck that is passed through</summary>
        /// <param name="t">A Truck object</param>
        /// <returns>Returns the truck id</returns>
        public static int Save(Truck t)
        {
            try
            {
                using (MySqlConnection conn = new MySqlConnection(MySQLConnection.Connect().ConnectionString))
                {
                    conn.Open();
                    // An unchanged truck sends no SQL and its current id is returned as it is.
                    if (t.HasChanges)
                    {
                        MySqlCommand CMD = conn.CreateCommand();
                        StringBuilder sb = new StringBuilder();

                        new DataAccess.Common.Trucks().Update(sb, t, DatabaseType.MySQL);

                        CMD.CommandText = sb.ToString();
                        CMD.Parameters.AddWithValue("@RegNumber", t.RegNumber);

                        // An id of 0 marks a new row; the generated statement is then expected to
                        // return the new id in its first column.
                        if (t.TruckID == 0)
                        {
                            using (MySqlDataReader reader = CMD.ExecuteReader())
                            {
                                if (reader.HasRows)
                                {
                                    foreach (object obj in reader)
                                    {
                                        // If the insert returns no rows the id stays 0 and 0 is
                                        // returned.
                                        t.TruckID = Int32.Parse(reader[0].ToString());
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
            return t.TruckID;
        }

        #endregion
    }
}
