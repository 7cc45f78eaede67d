/*
 * Reads and writes the Company row on SQL Server, opening a fresh connection from MsSQLConnection
 * for each call. GetCompany runs a plain select and, only when rows come back, hands the reader to
 * Companys to fill a new Company, so an empty table yields null. Save asks Companys for the SQL
 * text. It runs that text as a reader when the company has no id yet, so the new id can be read
 * back, and otherwise as a non-query. Failures are rethrown as a plain Exception built from the
 * caught one's messages.
 */
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Data.DataAccess.Common;
using LanviTia.Generic.Data.DataAccess.MsSQL;
using LanviTia.Generic.Business.Model;
using System.Data.SqlClient;
using System.Text;
using System;

namespace LanviTia.SolviNia.Data.DataAccess.MsSQL.Repositories
{

    #region MsSQLCompanyRepository
    public static class MsSQLCompanyRepository
    {
        #region Data Access Methods

        /// <summary>This will get the company row from the database</summary>
        /// <returns>Returns the Company, or null when there is none</returns>
        public static Company GetCompany()
        {
            Company c = null;

            try
            {
                using (SqlConnection conn = new SqlConnection(MsSQLConnection.Connect().ConnectionString))
                {
                    conn.Open();
                    using (SqlCommand CMD = new SqlCommand("SELECT * FROM Company;", conn))
                    {
                        using (SqlDataReader reader = CMD.ExecuteReader())
                        {
                            // Without rows the method returns null rather than an empty Company.
                            if (reader.HasRows)
                            {
                                c = new Company();
                                new Companys().Populate(reader, c, DatabaseType.MsSQL);
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // Joins the messages of the exception and up to two levels of inner exceptions,
                // one per line; any deeper inner messages are dropped.
                StringBuilder sb = new StringBuilder();
                sb.AppendLine(e.Message);

                if (e.InnerException != null)
                {
                    sb.AppendLine(e.InnerException.Message);
                    if (e.InnerException.InnerException != null)
                    {
                        sb.AppendLine(e.InnerException.InnerException.Message);
                    }
                }

                throw new Exception(sb.ToString());
            }

            return c;
        }

        /// <summary>This will save the Company that is passed through</summary>
        /// <param name="c">A Company object</param>
        /// <returns>Returns the number of saved rows</returns>
        public static int Save(Company c)
        {
            int changedRows = 0;
            try
            {
                using (SqlConnection conn = new SqlConnection(MsSQLConnection.Connect().ConnectionString))
                {
                    try
                    {
                        conn.Open();
                        // A company without changes sends no SQL, and Save returns 0.
                        if (c.HasChanges)
                        {
                            StringBuilder sb = new StringBuilder();

                            new Companys().Update(sb, c, DatabaseType.MsSQL);

                            using (SqlCommand CMD = new SqlCommand(sb.ToString(), conn))
                            {
                                // An id of 0 marks an unsaved company; the first column of the
                                // first row returned is taken as its new id, and the loop breaks
                                // after that one row.
                                if (c.CompanyID == 0)
                                {
                                    using (SqlDataReader reader = CMD.ExecuteReader())
                                    {
                                        if (reader.HasRows)
                                        {
                                            foreach (object obj in reader)
                                            {
                                                // The value goes through text, so a returned 12
                                                // becomes "12" and is parsed back to CompanyID 12.
                                                c.CompanyID = int.Parse(reader[0].ToString());
                                                break;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    CMD.ExecuteNonQuery();
                                }

                                // One increment per executed command, so the result is only 0 or
                                // 1.
                                changedRows++;
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        changedRows = 0;
                        // The rethrow keeps the message and the caught exception's inner
                        // exception, not the caught exception itself.
                        throw new Exception(e.Message, e.InnerException);
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message, e.InnerException);
            }

            return changedRows;
        }

        #endregion
    }
    #endregion
}
