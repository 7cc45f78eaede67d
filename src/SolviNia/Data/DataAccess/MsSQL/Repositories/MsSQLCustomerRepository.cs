/*
 * Reads and writes customer rows in SQL Server through static methods. Each method opens its own
 * connection from MsSQLConnection.Connect, runs one statement and disposes everything before it
 * returns. The Customers helper supplies the row mapping and the insert or update SQL; this class
 * builds the list, max-number and duplicate queries and reads back new IDs. A caller can use
 * GetMaxCode to find the highest number in use, check a number with DuplicatesExist and then call
 * Save, but each call reads the table on its own. Failures are rethrown as a new Exception built
 * from the original message and inner exception.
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
    public class MsSQLCustomerRepository
    {
        /// <summary>
        /// Return a collection of all the Customers in the database
        /// </summary>
        /// <param name="showAllRecords">To include deleted or not</param>
        public static ObservableCollection<Customer> GetCustomers(bool showAllRecords)
        {
            // Stays null only when an exception is thrown, and in that case the method throws
            // instead of returning it.
            ObservableCollection<Customer> _customer = null;
            try
            {
                using (SqlConnection _conn = new SqlConnection(MsSQLConnection.Connect().ConnectionString))
                {
                    _conn.Open();

                    // With showAllRecords false, rows whose CustIsDeleted is not 0 are left out.
                    // With true, no WHERE clause is added and soft-deleted customers are included.
                    using (SqlCommand _cmd = new SqlCommand(@"SELECT * FROM Customers " + (showAllRecords ? string.Empty : @"WHERE CustIsDeleted = 0"), _conn))
                    {
                        using (SqlDataReader _reader = _cmd.ExecuteReader())
                        {
                            // Created only after the reader is open, so a query with no rows
                            // returns an empty collection, not null.
                            _customer = new ObservableCollection<Customer>();
                            if (_reader.HasRows)
                            {
                                // Customers.Populate turns the reader rows into Customer objects
                                // and adds them to _customer.
                                new Customers().Populate(_reader, _customer, DatabaseType.MsSQL);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The new exception keeps the original message and the original's inner exception,
                // but not the caught exception object or its type.
                throw new Exception(ex.Message, ex.InnerException);
            }
            return _customer;
        }

        /// <summary>
        /// Return a customer with the maximum customer number
        /// </summary>
        public static Customer GetMaxCode()
        {
            Customer _customer = null;
            try
            {
                using (SqlConnection _conn = new SqlConnection(MsSQLConnection.Connect().ConnectionString))
                {
                    _conn.Open();

                    // MAX returns one row even when the table is empty, and the value in that row
                    // is then NULL.
                    using (SqlCommand _cmd = new SqlCommand(string.Format(@"SELECT MAX(CustNumber) FROM Customers"), _conn))
                    {
                        using (SqlDataReader _reader = _cmd.ExecuteReader())
                        {
                            // A new Customer is used only to carry the number, and its other
                            // fields keep their defaults.
                            _customer = new Customer();

                            if (_reader.HasRows)
                            {
                                // Enumerating the reader moves it to the first row, and break
                                // stops after that single row.
                                foreach (var item in _reader)
                                {
                                    // A NULL from an empty table reads as DBNull, whose text is
                                    // empty, so the number becomes 0. A maximum of 41 gives
                                    // CustNumber 41. A value above 32767 makes short.Parse throw
                                    // an overflow, which the catch rewraps.
                                    if (!string.IsNullOrEmpty(_reader[0].ToString()))
                                    {
                                        _customer.CustNumber = short.Parse(_reader[0].ToString());
                                    }
                                    else
                                    {
                                        _customer.CustNumber = 0;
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
            return _customer;
        }

        /// <summary>
        /// Check if a duplicate number exists
        /// </summary>
        /// <param name="c">The customer</param>
        public static bool DuplicatesExist(Customer c)
        {
            // Starts true, so only a query that returns no rows reports that there is no
            // duplicate.
            bool _exists = true;
            try
            {
                using (SqlConnection _conn = new SqlConnection(MsSQLConnection.Connect().ConnectionString))
                {
                    _conn.Open();

                    // Finds another row with the same CustNumber. For a customer with ID 5 and
                    // number 12, any row numbered 12 whose ID is not 5 counts. Both values go into
                    // the statement as text.
                    using (SqlCommand _cmd = new SqlCommand(string.Format(@"SELECT CustomerID FROM Customers WHERE CustomerID != {0}  AND CustNumber = {1};"
                        , c.CustomerID, c.CustNumber), _conn))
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
        /// Save a customer. If the ID is 0 then get back the ID
        /// </summary>
        /// <param name="c">The customer</param>
        public static int Save(Customer c)
        {
            // The try sits inside the using, so an error from Connect or the connection
            // constructor escapes without being rewrapped. Later errors are rewrapped, and the
            // connection is still disposed.
            using (SqlConnection _conn = new SqlConnection(MsSQLConnection.Connect().ConnectionString))
            {
                try
                {
                    _conn.Open();

                    // An unchanged customer runs no SQL, and the method returns its current ID,
                    // which is 0 if it was never saved.
                    if (c.HasChanges)
                    {
                        StringBuilder _query = new StringBuilder();
                        // Customers.Update appends the insert or update text for c to _query.
                        new Customers().Update(_query, c, DatabaseType.MsSQL);

                        using (SqlCommand _cmd = new SqlCommand(_query.ToString(), _conn))
                        {
                            // For a new customer the statement is read as a result set, and the
                            // first column of its first row is parsed as the new ID. If no row
                            // comes back, the ID stays 0.
                            if (c.CustomerID == 0)
                            {
                                using (SqlDataReader _reader = _cmd.ExecuteReader())
                                {
                                    if (_reader.HasRows)
                                    {
                                        foreach (var item in _reader)
                                        {
                                            c.CustomerID = Int32.Parse(_reader[0].ToString());
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // An existing customer keeps its ID, and the row count from
                                // ExecuteNonQuery is not used.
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
            // Save sets the ID on c in place, so the caller's object and the return value agree.
            return c.CustomerID;
        }
    }
}
