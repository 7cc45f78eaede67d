/*
 * Reads and writes rows of the Customers table through static methods, each of which opens its own
 * connection from MySQLConnection.Connect().ConnectionString and disposes it before returning.
 * Mapping reader rows to Customer objects is left to Customers().Populate. Customers().Update
 * builds the save statement. When a save inserts a new row, the first column of the statement's
 * result becomes the new CustomerID. GetMaxCode and DuplicatesExist support choosing and checking
 * customer numbers. Every method catches any failure and rethrows a plain Exception that carries
 * the caught message and the caught exception's own inner exception.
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
    public class MySQLCustomerRepository
    {

        #region Customer

        /// <summary>
        /// With showAllRecords false, only rows whose CustIsDeleted is 0 are returned; with true,
        /// soft-deleted rows come back as well. On success the result is never null, and it is
        /// empty when nothing matches.
        /// </summary>
        public static ObservableCollection<Customer> GetCustomers(bool showAllRecords)
        {
            ObservableCollection<Customer> _customers = null;

            try
            {
                using (MySqlConnection con = new MySqlConnection(MySQLConnection.Connect().ConnectionString))
                {
                    MySqlCommand cmd = con.CreateCommand();
                    // For example, false gives "SELECT * FROM Customers WHERE CustIsDeleted = 0",
                    // while true leaves the text as "SELECT * FROM Customers " with no filter.
                    cmd.CommandText = "SELECT * FROM Customers " + (!showAllRecords ? "WHERE CustIsDeleted = 0" : string.Empty);
                    con.Open();
                    using (MySqlDataReader reader = cmd.ExecuteReader())
                    {
                        _customers = new ObservableCollection<Customer>();
                        // An empty result skips Populate, but the collection created above is
                        // still returned, empty.
                        if (reader.HasRows)
                        {
                            new Customers().Populate(reader, _customers, DatabaseType.MySQL);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex.InnerException);
            }

            return _customers;
        }

        /// <summary>
        /// Returns a Customer whose only filled value is CustNumber, holding the highest number in
        /// the table, or null when no number exists.
        /// </summary>
        public static Customer GetMaxCode()
        {
            Customer _c = null;

            try
            {
                using (MySqlConnection con = new MySqlConnection(MySQLConnection.Connect().ConnectionString))
                {
                    MySqlCommand cmd = con.CreateCommand();
                    // MAX over an empty table returns a single NULL row, which arrives here as an
                    // empty string and gives no customer.
                    cmd.CommandText = "SELECT MAX(CustNumber) FROM Customers";
                    con.Open();
                    using (MySqlDataReader reader = cmd.ExecuteReader())
                    {
                        _c = new Customer();
                        if (reader.HasRows)
                        {
                            // Enumerating the reader moves to its first row, and the break below
                            // stops there, so only that single row is read.
                            foreach (var f in reader)
                            {
                                // CustNumber is parsed as a short, so a maximum above 32767 makes
                                // short.Parse throw, and that failure leaves through the catch
                                // below.
                                if (!string.IsNullOrEmpty(reader[0].ToString()))
                                    _c.CustNumber = short.Parse(reader[0].ToString());
                                else
                                    _c = null;

                                break;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex.InnerException);
            }

            return _c;
        }

        /// <summary>
        /// Returns true when some other customer, meaning any row with a different CustomerID,
        /// already uses this CustNumber. Excluding the customer's own ID lets a saved customer be
        /// checked without matching itself. A new customer with ID 0 is compared against every row
        /// whose ID is not 0.
        /// </summary>
        public static bool DuplicatesExist(Customer c)
        {
            // The result starts as true, so it only becomes false when the query completes and
            // returns no rows.
            bool _result = true;

            try
            {
                using (MySqlConnection con = new MySqlConnection(MySQLConnection.Connect().ConnectionString))
                {
                    MySqlCommand cmd = con.CreateCommand();
                    cmd.CommandText = "SELECT CustomerID FROM Customers WHERE CustomerID != @CustomerID  AND ( CustNumber = @CustNumber )";
                    cmd.Parameters.AddWithValue("@CustomerID", c.CustomerID);
                    cmd.Parameters.AddWithValue("@CustNumber", c.CustNumber);
                    con.Open();
                    using (MySqlDataReader reader = cmd.ExecuteReader())
                    {
                        if (!reader.HasRows)
                            _result = false;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex.InnerException);
            }

            return _result;
        }

        /// <summary>
        /// When HasChanges is false no statement runs, and the current CustomerID is returned
        /// unchanged.
        /// </summary>
        public static int Save(Customer c)
        {
            try
            {
                using (MySqlConnection con = new MySqlConnection(MySQLConnection.Connect().ConnectionString))
                {
                    con.Open();
                    if (c.HasChanges)
                    {
                        MySqlCommand cmd = con.CreateCommand();
                        System.Text.StringBuilder bld = new System.Text.StringBuilder();
                        new Customers().Update(bld, c, DatabaseType.MySQL);
                        cmd.CommandText = bld.ToString();
                        // An ID of 0 marks a new customer. Its statement is run as a query, and
                        // the first column of its first row is parsed as the new ID. If no row
                        // comes back, the ID stays 0.
                        if (c.CustomerID == 0)
                        {
                            using (MySqlDataReader reader = cmd.ExecuteReader())
                            {
                                if (reader.HasRows)
                                {
                                    foreach (var f in reader)
                                    {
                                        c.CustomerID = Int32.Parse(reader[0].ToString());
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Existing customers are updated without reading a result, so their ID
                            // is not touched.
                            cmd.ExecuteNonQuery();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex.InnerException);
            }
            return c.CustomerID;
        }
        #endregion
    }
}
