/*
 * Maps one company settings row from a data reader onto a Company object, and turns a changed
 * Company back into SQL text. Populate fills the Company it is given from the first row of the
 * reader. Update appends to a StringBuilder the caller owns and runs nothing itself: an INSERT
 * followed by a query for the new key when CompanyID is 0, otherwise an UPDATE keyed by CompanyID.
 * Text values pass through the private Escape, and ImportFileLocate also passes through
 * GetCloudData.ParseFileName. Booleans are written unquoted as GetCloudData.ParseBool returns
 * them, and GetData only throws.
 */
using LanviTia.Generic.Data.DataAccess;
using System;
using System.Data;
using System.Text;
using LanviTia.Generic.Data.DataAccess.Interfaces;
using LanviTia.Generic.Business.Model;
using LanviTia.SolviNia.Business.Model;

namespace LanviTia.SolviNia.Data.DataAccess.Common
{
    public class Companys : IDataOperator
    {
        /// <summary>
        /// value must be a Company, and it is filled in place. Only the first row is copied, but
        /// the loop keeps calling Read until the reader is exhausted, so any later rows are
        /// consumed and ignored. With no rows the Company keeps the values it already had.
        /// </summary>
        public void Populate(IDataReader r, object value, DatabaseType databaseType)
        {

            Company c = value as Company;

            // count only tells the first row apart from later ones. With three rows it takes the
            // values 0, 1 and 2, and only the pass with 0 copies columns.
            int count = 0;

            while (r.Read())
            {
                if (count == 0)
                {
                    // Numbers are parsed from the column's text, and DBNull turns into an empty
                    // string, so a NULL CompanyID or SMTPPort throws FormatException. A NULL text
                    // column simply becomes an empty string.
                    c.CompanyID = int.Parse(r["CompanyID"].ToString());
                    c.Name = r["Name"].ToString();
                    c.Email = r["Email"].ToString();
                    c.ImportFileLocate = r["ImportFileLocate"].ToString();
                    c.SMTPAddress = r["SMTPAddress"].ToString();
                    c.SMTPUsername = r["SMTPUsername"].ToString();
                    c.SMTPPassword = r["SMTPPassword"].ToString();
                    c.SMTPPort = int.Parse(r["SMTPPort"].ToString());
                    c.SMTPSsl = r.GetBoolean(r.GetOrdinal("SMTPSsl"));
                    c.EmailDisclaimer = r["EmailDisclaimer"].ToString();
                    // Int16.Parse limits MilkHaulier to -32768..32767, and a larger stored value
                    // throws OverflowException.
                    c.MilkHaulier = Int16.Parse(r["MilkHaulier"].ToString());
                    c.WebAddress = r["WebAddress"].ToString();
                    c.WebUsername = r["WebUsername"].ToString();
                    c.WebPassword = r["WebPassword"].ToString();
                    c.WebAddressVerified = r.GetBoolean(r.GetOrdinal("WebAddressVerified"));
                    c.EmailVerified = r.GetBoolean(r.GetOrdinal("EmailVerified"));
                    c.IncludeWorkEmail = r.GetBoolean(r.GetOrdinal("IncludeWorkEmail"));
                    c.WorkEmail = r["WorkEmail"].ToString();
                    c.ReloadUpdateAddress = r["ReloadUpdateAddress"].ToString();
                    c.ReloadUpdateUsername = r["ReloadUpdateUsername"].ToString();
                    c.ReloadUpdatePassword = r["ReloadUpdatePassword"].ToString();
                    c.ReloadUpdateAddressVerified = r.GetBoolean(r.GetOrdinal("ReloadUpdateAddressVerified"));
                }
                count ++;
            }
        }

        /// <summary>
        /// This always throws NotSupportedException; a company is read only through Populate.
        /// </summary>
        public object GetData(IDataReader r, DatabaseType databaseType)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// value must be a Company. If HasChanges is false, nothing is appended to sb. AppendLine
        /// ends the statement with a line break, so statements from several operators can share one
        /// batch.
        /// </summary>
        public void Update(StringBuilder sb, object value, DatabaseType databaseType)
        {
            Company c = value as Company;
            if (c.HasChanges)
            {
                // ParseFileName prepares the path for the target database; only quotes are doubled here.
                string importFileLocate = Escape(c.ImportFileLocate, DatabaseType.MsSQL);

                // A CompanyID of 0 marks a company that is not yet stored. The INSERT leaves
                // CompanyID out and is followed by LAST_INSERT_ID on MySQL or SCOPE_IDENTITY cast
                // to int otherwise. Running the batch as a reader then yields the generated key as
                // the first column of its result.
                if (c.CompanyID == 0)
                {
                    sb.AppendLine("INSERT INTO Company (Name, Email, ImportFileLocate, SMTPAddress, SMTPUsername, SMTPPassword, SMTPPort, SMTPSsl, EmailDisclaimer, MilkHaulier, WebAddress, WebUsername, WebPassword, WebAddressVerified, EmailVerified,IncludeWorkEmail, WorkEmail, ReloadUpdateAddress, ReloadUpdateUsername, ReloadUpdatePassword, ReloadUpdateAddressVerified) \r\n             VALUES\r\n             (" +
                        "'" + Escape(c.Name, databaseType) + "'," +
                        "'" + Escape(c.Email, databaseType) + "'," +
                        "'" + GetCloudData.ParseFileName(importFileLocate, databaseType) + "'," +
                        "'" + Escape(c.SMTPAddress, databaseType) + "'," +
                        "'" + Escape(c.SMTPUsername, databaseType) + "'," +
                        "'" + Escape(c.SMTPPassword, databaseType) + "'," +
                        c.SMTPPort.ToString() + " , " +
                        GetCloudData.ParseBool(c.SMTPSsl, databaseType) + " ,"+
                        "'" + Escape(c.EmailDisclaimer, databaseType) + "', " + 
                        c.MilkHaulier.ToString() + " ," + 
                        "'" + Escape(c.WebAddress, databaseType) + "'," +
                        "'" + Escape(c.WebUsername, databaseType) + "'," +
                        "'" + Escape(c.WebPassword, databaseType) + "', " +
                        GetCloudData.ParseBool(c.WebAddressVerified, databaseType) + " , " +
                        GetCloudData.ParseBool(c.EmailVerified, databaseType) + " , " +
                        GetCloudData.ParseBool(c.IncludeWorkEmail, databaseType) + " ," +
                        "'" + Escape(c.WorkEmail, databaseType) + "'," +
                        "'" + Escape(c.ReloadUpdateAddress, databaseType) + "'," +
                        "'" + Escape(c.ReloadUpdateUsername, databaseType) + "'," +
                        "'" + Escape(c.ReloadUpdatePassword, databaseType) + "', " + 
                        GetCloudData.ParseBool(c.ReloadUpdateAddressVerified, databaseType) + ");" +
                        (databaseType == DatabaseType.MySQL ? "SELECT LAST_INSERT_ID();" : "SELECT CAST(SCOPE_IDENTITY() AS int);"));
                }
                else
                {
                    // Every column is rewritten, not only the changed ones, and only the row whose
                    // CompanyID matches is affected.
                    sb.AppendLine("UPDATE Company " + "SET " +
                        "Name='" + Escape(c.Name, databaseType) + "'," +
                        "Email='" + Escape(c.Email, databaseType) + "'," +
                        "ImportFileLocate='" + GetCloudData.ParseFileName(importFileLocate, databaseType) + "'," +
                        "SMTPAddress='" + Escape(c.SMTPAddress, databaseType) + "'," +
                        "SMTPUsername='" + Escape(c.SMTPUsername, databaseType) + "'," +
                        "SMTPPassword='" + Escape(c.SMTPPassword, databaseType) + "'," +
                        "SMTPPort=" + c.SMTPPort.ToString() + " ," +
                        "SMTPSsl=" + GetCloudData.ParseBool(c.SMTPSsl, databaseType) + " ," +
                        "EmailDisclaimer='" + Escape(c.EmailDisclaimer, databaseType) + "'," +
                        "MilkHaulier=" + c.MilkHaulier.ToString() + " ," +
                        "WebAddress='" + Escape(c.WebAddress, databaseType) + "'," +
                        "WebUsername='" + Escape(c.WebUsername, databaseType) + "'," +
                        "WebPassword='" + Escape(c.WebPassword, databaseType) + "'," +
                        "WebAddressVerified=" + GetCloudData.ParseBool(c.WebAddressVerified, databaseType) + " ," +
                        "EmailVerified=" + GetCloudData.ParseBool(c.EmailVerified,databaseType) + " ," +
                        "IncludeWorkEmail=" + GetCloudData.ParseBool(c.IncludeWorkEmail,databaseType) + " ," +
                        "WorkEmail='" + Escape(c.WorkEmail, databaseType) + "'," +
                        "ReloadUpdateAddress='" + Escape(c.ReloadUpdateAddress, databaseType) + "'," +
                        "ReloadUpdateUsername='" + Escape(c.ReloadUpdateUsername, databaseType) + "'," +
                        "ReloadUpdatePassword='" + Escape(c.ReloadUpdatePassword, databaseType) + "'," +
                        "ReloadUpdateAddressVerified=" + GetCloudData.ParseBool(c.ReloadUpdateAddressVerified, databaseType) + 
                        " WHERE CompanyID=" + c.CompanyID.ToString() + ";");
                }
            }

        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal. For MySQL it
        /// first doubles backslashes, which MySQL treats as escape characters in strings. For
        /// example, it's\x becomes it''s\\x on MySQL and it''s\x otherwise. A null value returns
        /// null, which concatenation turns into nothing, so the column receives ''.
        /// </summary>
        private static string Escape(string value, DatabaseType databaseType)
        {
            if (value == null)
            {
                return null;
            }
            if (databaseType == DatabaseType.MySQL)
            {
                value = value.Replace("\\", "\\\\");
            }
            return value.Replace("'", "''");
        }
    }
}
