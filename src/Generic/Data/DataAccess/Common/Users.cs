/*
 * Maps rows of a Users result set to User objects and writes SQL that saves a changed User, with
 * quoting adapted to MySQL or SQL Server. Populate reads each row through GetData into an
 * ObservableCollection<User>. Update appends to a shared StringBuilder: an INSERT followed by an
 * identity query for a new user, an UPDATE keyed by UserID for an existing one, or nothing when
 * HasChanges is false. Every text value passes through EscapeText before it is embedded in the
 * statement.
 */
using System;
using System.Data;
using LanviTia.Generic.Business.Model;

namespace LanviTia.Generic.Data.DataAccess.Common
{
    public class Users : Interfaces.IDataOperator
    {
        public void Populate(IDataReader r, object value, DatabaseType databaseType)
        {
            // value must be an ObservableCollection<User>; for any other type the as-cast yields
            // null and the Add call throws. Rows are appended and existing items are kept.
            var users = value as System.Collections.ObjectModel.ObservableCollection<User>;
            while (r.Read())
            {
                users.Add(GetData(r, databaseType) as User);
            }
        }

        public object GetData(IDataReader r, DatabaseType databaseType)
        {
            try
            {
                // UserID is parsed from the column's text, so any integer column type works.
                // DBNull text columns become empty strings, because DBNull.ToString() returns an
                // empty string. IsDeleted is read with GetBoolean, which needs a non-null value
                // that converts to a boolean.
                return new User
                {
                    UserID = Int32.Parse(r["UserID"].ToString()),
                    FirstName = r["FirstName"].ToString(),
                    LastName = r["LastName"].ToString(),
                    Email = r["Email"].ToString(),
                    Password = r["Password"].ToString(),
                    PasswordHint = r["PasswordHint"].ToString(),
                    IsDeleted = r.GetBoolean(r.GetOrdinal("IsDeleted"))
                };
            }
            catch (Exception ex)
            {
                // The new exception carries the caught exception's message and its InnerException,
                // not the caught exception itself.
                throw new Exception(ex.Message, ex.InnerException);
            }
        }

        public void Update(System.Text.StringBuilder sb, object value, DatabaseType databaseType)
        {
            var user = value as User;
            if (user.HasChanges)
            {
                string firstName = EscapeText(user.FirstName, databaseType);
                string lastName = EscapeText(user.LastName, databaseType);
                string email = EscapeText(user.Email, databaseType);
                string password = EscapeText(user.Password, databaseType);
                string passwordHint = EscapeText(user.PasswordHint, databaseType);

                // UserID 0 marks a user that is not yet stored. The INSERT is followed by a query
                // that returns the new identity: LAST_INSERT_ID() for MySQL, SCOPE_IDENTITY() cast
                // to int otherwise. Running the batch therefore yields the new key as a result.
                if (user.UserID == 0)
                {
                    sb.AppendLine(
                        @"INSERT INTO Users ( FirstName, LastName, Email, Password, PasswordHint, IsDeleted)
                                  VALUES
                                  ( '" + firstName + "','" + lastName + "','" + email + "','" + password + "','" +
                        passwordHint + "' , " + GetCloudData.ParseBool(user.IsDeleted, databaseType) + ");" + (databaseType == DatabaseType.MySQL ? "SELECT LAST_INSERT_ID();" : "SELECT CAST(SCOPE_IDENTITY() AS int);"));
                }
                else
                {
                    // ParseBool leaves the flag bare for MySQL and quotes it for SQL Server,
                    // giving IsDeleted=True or IsDeleted='True' respectively.
                    sb.AppendLine("UPDATE Users SET FirstName='" + firstName + "',LastName='" + lastName + "',Email='" + email + "',Password='" + password + "',PasswordHint='" + passwordHint + "',IsDeleted=" +
                                  GetCloudData.ParseBool(user.IsDeleted, databaseType) + " WHERE UserID=" + user.UserID + ";");
                }
            }
        }

        /// <summary>
        /// Doubles single quotes for both engines; for MySQL, backslashes are doubled first because
        /// MySQL treats them as escapes inside literals. Example: O'Brien\x becomes O''Brien\\x for
        /// MySQL and O''Brien\x for SQL Server. A null value throws on Replace.
        /// </summary>
        private static string EscapeText(string value, DatabaseType databaseType)
        {
            if (databaseType == DatabaseType.MySQL)
            {
                value = value.Replace(@"\", @"\\");
            }
            return value.Replace("'", "''");
        }
    }
}
