/*
 * Reads and writes users directly against SQL Server. Each method opens its own SqlConnection from
 * MsSQLConnection.Connect, runs one command and disposes everything before returning. GetUsers and
 * Save leave row mapping and statement text to the Users data operator, while Delete and
 * DuplicatesExist build their SQL here. Every method catches any exception and rethrows a base
 * Exception carrying the caught message and its InnerException.
 */
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using LanviTia.Generic.Business.Model;
using LanviTia.Generic.Data.DataAccess.MsSQL;
using LanviTia.Generic.Data.DataAccess.Common;


namespace LanviTia.SolviNia.Data.DataAccess.MsSQL.Repositories
{
    /// <summary>
    /// Class to perform all MsSQL data work involving users along with all the intervening classes to CRUD the data.
    /// </summary>
    public class MsSQLUserRepository
    {
        #region READ
        /// <summary>
        /// Obtains a list of all users in the repository.
        /// </summary>
        /// <returns>Observable collection of type User</returns>
        public static ObservableCollection<User> GetUsers(bool showAllRecords)
        {
            // If the query succeeds, the method returns a collection; if anything fails, the
            // exception is rethrown and this variable is never returned.
            ObservableCollection<User> users = null;

            try
            {
                using (SqlConnection conn = new SqlConnection(MsSQLConnection.Connect().ConnectionString))
                {
                    conn.Open();
                    // With showAllRecords false, rows flagged IsDeleted are left out. With true,
                    // the WHERE clause is dropped and every row is read.
                    using (SqlCommand cmd = 
                            new SqlCommand("SELECT * FROM Users " +
                                           (!showAllRecords ? "WHERE IsDeleted = 0" : string.Empty), conn))
                    {
                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {
                            users = new ObservableCollection<User>();

                            // The collection is created before this check, so a query with no rows
                            // returns an empty collection rather than null.
                            if (reader.HasRows)
                            {
                                new Users().Populate(reader, users, DatabaseType.MsSQL);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex.InnerException);
            }

            return users;
        }
        #endregion

        #region UPDATE
        /// <summary>
        /// Inserts or Updates a user to the repository.
        /// </summary>
        /// <returns>int - The userID</returns>
        public static int Save(User u)
        {
            // The connection opens even when u has no changes. In that case nothing is sent and
            // the current UserID is returned as it is.
            using (SqlConnection conn = new SqlConnection(MsSQLConnection.Connect().ConnectionString))
            {

                try
                {
                    conn.Open();
                    if (u.HasChanges)
                    {
                        StringBuilder sb = new StringBuilder();
                        new Users().Update(sb, u, DatabaseType.MsSQL);
                        using (SqlCommand cmd = new SqlCommand(sb.ToString(), conn))
                        {
                            // A UserID of 0 marks a new user. The batch is run as a reader, and
                            // the first column of its first row is taken as the new key, so the
                            // text from Users.Update must return that key as a row.
                            if (u.UserID == 0)
                            {
                                using (SqlDataReader reader = cmd.ExecuteReader())
                                {
                                    if (reader.HasRows)
                                    {
                                        // Enumerating the reader advances it to a row, so
                                        // reader[0] reads that row's first column, and break stops
                                        // after one row. If no row comes back, UserID stays 0.
                                        foreach (var item in reader)
                                        {
                                            u.UserID = int.Parse(reader[0].ToString());
                                            break;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Existing users need no result, so the row count from
                                // ExecuteNonQuery is discarded.
                                cmd.ExecuteNonQuery();
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message, ex.InnerException);
                }
            }
            return u.UserID;
        }
        #endregion

        #region DELETE
        /// <summary>
        /// Deletes a user from the repository by removing the row from the user table.
        /// </summary>
        public static int Delete(User u)
        {
            int recordsAffected = 0;

            try
            {
                // The row is removed outright, unlike the IsDeleted flag GetUsers filters on. The
                // return value is the number of rows removed, which is 0 when no row has that
                // UserID.
                string deleteString = "DELETE FROM Users WHERE UserID = " + u.UserID.ToString();
                using (SqlConnection conn = new SqlConnection(MsSQLConnection.Connect().ConnectionString))
                {
                    conn.Open();
                    using (SqlCommand cmd = new SqlCommand(deleteString, conn))
                    {
                        recordsAffected = cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex.InnerException);
            }

            return recordsAffected;
        }
        #endregion

        #region VERIFICATION
        /// <summary>
        /// Determines if a user with the same email already exists in the repository.
        /// </summary>
        /// <returns>true if a user with the email exists</returns>
        public static bool DuplicatesExist(User u)
        {
            // Starts true and becomes false only when the query finds no rows, so the answer is
            // true whenever another row shares the email.
            bool duplicatesExist = true;

            try
            {
                using (SqlConnection conn = new SqlConnection(MsSQLConnection.Connect().ConnectionString))
                {
                    conn.Open();
                    // The user's own row is left out, so an edited user keeps its email.
                    using (SqlCommand cmd = 
                            new SqlCommand("SELECT UserID FROM Users WHERE Email = @Email AND UserID != @UserID", conn))
                    {
                        // For an unsaved user with UserID 0, any stored row with that email and a
                        // nonzero UserID counts as a duplicate.
                        cmd.Parameters.AddWithValue("@UserID", u.UserID);
                        // A null Email is sent as an empty string, so the parameter always has a
                        // value and matches rows whose Email is empty.
                        cmd.Parameters.AddWithValue("@Email", u.Email ?? string.Empty);
                        using (SqlDataReader reader = cmd.ExecuteReader())
                        {                            
                            if (!reader.HasRows)
                            {
                                duplicatesExist = false;                               
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex.InnerException);
            }

            return duplicatesExist;
        }

        #endregion
    }
}
