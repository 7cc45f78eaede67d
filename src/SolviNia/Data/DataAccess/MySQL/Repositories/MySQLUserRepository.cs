using LanviTia.Generic.Business.Model;
using LanviTia.Generic.Data.DataAccess.MySQL;
using LanviTia.Generic.Data.DataAccess.Common;
using MySql.Data.MySqlClient;
using System;
using System.Collections.ObjectModel;
using System.Text;

namespace LanviTia.SolviNia.Data.DataAccess.MySQL.Repositories
{
    /// <summary>
    /// Static repository for the Users table; each call opens its own connection.
    /// </summary>
    public class MySQLUserRepository
    {
        #region Data Access Interface

        /// <summary>This interface method will return User rows contained in an observable collection</summary>
        /// <param name="showAllRecords">Set this to true when you want to recieve all records that include deleted rows or false when you want non deleted rows only.</param>
        /// <returns>Returns an User observable collection of the available User rows</returns>
        public static ObservableCollection<User> GetUsers(bool showAllRecords)
        {
            ObservableCollection<User> users = null;

            try
            {
                using (MySqlConnection conn = new MySqlConnection(MySQLConnection.Connect().ConnectionString))
                {
                    MySqlCommand CMD = conn.CreateCommand();
                    // With true, soft-deleted users are returned as well; with false, only rows
                    // where IsDeleted is 0.
                    CMD.CommandText = "SELECT * FROM Users " + (showAllRecords ? string.Empty : "WHERE IsDeleted = 0");
                    conn.Open();
                    using (MySqlDataReader reader = CMD.ExecuteReader())
                    {
                        users = new ObservableCollection<User>();
                        if (reader.HasRows)
                        {
                            new Users().Populate(reader, users, DatabaseType.MySQL);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e.InnerException);
            }

            return users;
        }

        /// <summary>This will save the User that is passed through</summary>
        /// <param name="u">A User object</param>
        /// <returns>Returns the user id</returns>
        public static int Save(User u)
        {
            try
            {
                using (MySqlConnection conn = new MySqlConnection(MySQLConnection.Connect().ConnectionString))
                {
                    conn.Open();
                    // Nothing is written when the user has no changes; the existing id is
                    // returned.
                    if (u.HasChanges)
                    {
                        MySqlCommand CMD = conn.CreateCommand();
                        StringBuilder sb = new StringBuilder();

                        new Users().Update(sb, u, DatabaseType.MySQL);

                        CMD.CommandText = sb.ToString();

                        // A zero id means insert, and the statement from the Users helper must
                        // return the new id as its first column.
                        if (u.UserID == 0)
                        {
                            using (MySqlDataReader reader = CMD.ExecuteReader())
                            {
                                if (reader.HasRows)
                                {
                                    foreach (object obj in reader)
                                    {
                                        u.UserID = Int32.Parse(reader[0].ToString());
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

            return u.UserID;
        }

        /// <summary>This will delete the User object that is passed through</summary> 
        /// <param name="u">A User object</param>
        /// <returns>Returns the id of the deleted user</returns>
        public static int Delete(User u)
        {
            int retVal = 0;

            try
            {
                using (MySqlConnection conn = new MySqlConnection(MySQLConnection.Connect().ConnectionString))
                {
                    MySqlCommand CMD = conn.CreateCommand();
                    // This is a hard delete of the row, unlike the IsDeleted flag used when
                    // listing users.
                    CMD.CommandText = "DELETE FROM Users WHERE UserID = " + u.UserID.ToString();
                    conn.Open();
                    CMD.ExecuteNonQuery();

                    // The id is returned even when no row matched, because the affected row count
                    // is not checked.
                    retVal = u.UserID;
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e.InnerException);
            }

            return retVal;
        }

        /// <summary>This will see if a user with the same e-mail already exists.  If it is a duplicate return true, else return false</summary> 
        /// <param name="u">A User object</param>
        /// <returns>Returns a bool</returns>
        public static bool DuplicatesExist(User u)
        {
            // Stays true unless the query completes and finds no row.
            bool duplicates = true;

            try
            {
                using (MySqlConnection conn = new MySqlConnection(MySQLConnection.Connect().ConnectionString))
                {
                    MySqlCommand CMD = conn.CreateCommand();
                    // As in the truck and vessel checks, the user's own id is excluded, so an
                    // edited user keeps its e-mail.
                    CMD.CommandText = "SELECT UserID FROM Users WHERE Email = @Email AND UserID != @UserID";
                    CMD.Parameters.AddWithValue("@Email", u.Email);
                    CMD.Parameters.AddWithValue("@UserID", u.UserID);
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

        #endregion
    }
}
