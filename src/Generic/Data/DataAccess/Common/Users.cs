using System;
using System.Data;
using LanviTia.Generic.Business.Model;

namespace LanviTia.Generic.Data.DataAccess.Common
{
    public class Users : Interfaces.IDataOperator
    {
        public void Populate(IDataReader r, object value, DatabaseType databaseType)
        {
            var sh = value as System.Collections.ObjectModel.ObservableCollection<User>;
            while (r.Read())
            {
                sh.Add(GetData(r, databaseType) as User);
            }
        }

        public object GetData(IDataReader r, DatabaseType databaseType)
        {
            try
            {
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
                throw new Exception(ex.Message, ex.InnerException);
            }
        }

        public void Update(System.Text.StringBuilder sb, object value, DatabaseType databaseType)
        {
            var sh = value as User;
            if (sh.HasChanges)
            {
                string firstName = EscapeText(sh.FirstName, databaseType);
                string lastName = EscapeText(sh.LastName, databaseType);
                string email = EscapeText(sh.Email, databaseType);
                string password = EscapeText(sh.Password, databaseType);
                string passwordHint = EscapeText(sh.PasswordHint, databaseType);

                if (sh.UserID == 0)
                {
                    sb.AppendLine(
                        @"INSERT INTO Users ( FirstName, LastName, Email, Password, PasswordHint, IsDeleted)
                                  VALUES
                                  ( '" + firstName + "','" + lastName + "','" + email + "','" + password + "','" +
                        passwordHint + "' , " + GetCloudData.ParseBool(sh.IsDeleted, databaseType) + ");" + (databaseType == DatabaseType.MySQL ? "SELECT LAST_INSERT_ID();" : "SELECT CAST(SCOPE_IDENTITY() AS int);"));
                }
                else
                {
                    sb.AppendLine("UPDATE Users SET FirstName='" + firstName + "',LastName='" + lastName + "',Email='" + email + "',Password='" + password + "',PasswordHint='" + passwordHint + "',IsDeleted=" +
                                  GetCloudData.ParseBool(sh.IsDeleted, databaseType) + " WHERE UserID=" + sh.UserID + ";");
                }
            }
        }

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
