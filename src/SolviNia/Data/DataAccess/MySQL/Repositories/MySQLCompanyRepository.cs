/*
 * Reads the single company record from a MySQL Company table and writes it back, opening a fresh
 * connection for each call. GetCompany hands the open reader to Companys.Populate to fill a new
 * Company, and Save has Companys.Update build the SQL text that it then runs. For a company whose
 * CompanyID is 0, Save reads the first value the statement returns as the new ID; otherwise it
 * runs the statement without reading results. Failures in either method are rethrown as plain
 * Exception objects.
 */
using System;
using System.Text;
using System.Data;
using MySql.Data.MySqlClient;
using LanviTia.Generic.Business.Model;
using LanviTia.Generic.Data.DataAccess.MySQL;
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Data.DataAccess.Common;

namespace LanviTia.SolviNia.Data.DataAccess.MySQL.Repositories
{
    public class MySQLCompanyRepository
    {
        public static Company GetCompany()
        {
            Company company = null;

            try
            {
                using (MySqlConnection connection = new MySqlConnection(MySQLConnection.Connect().ConnectionString))
                {
                    MySqlCommand cmd = connection.CreateCommand();
                    cmd.CommandText = "SELECT * FROM Company";

                    connection.Open();

                    using (MySqlDataReader rdr = cmd.ExecuteReader())
                    {
 
                        // With no rows company stays null, so callers must handle a null result
                        // rather than an empty Company.
                        if (rdr.HasRows)
                        {
                            company = new Company();
                            Companys repo = new Companys();
                            repo.Populate(rdr, company, DatabaseType.MySQL);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Collects the messages of the exception and up to two nested inner exceptions,
                // one per line; deeper inner exceptions are not included.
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
                // Rebuilds the connection string so it can be shown in the message with the
                // password replaced by asterisks.
                MySqlConnectionStringBuilder csb = new MySqlConnectionStringBuilder(MySQLConnection.Connect().ConnectionString);
                csb.Password = "*****";
                sb.AppendLine("Connection String: " + csb.ConnectionString);
                throw new Exception(sb.ToString());
            }

            return company;
        }

        public static int Save(Company c)
        {
            int n = 0;

            try
            {
                using (MySqlConnection conn = new MySqlConnection(MySQLConnection.Connect().ConnectionString))
                {
                    try
                    {
                        conn.Open();

                        // A company without changes runs no SQL and Save returns 0, although the
                        // connection has already been opened.
                        if (c.HasChanges)
                        {
                            MySqlCommand cmd = conn.CreateCommand();

                            StringBuilder sb = new StringBuilder();

                            new Companys().Update(sb, c, DatabaseType.MySQL);

                            cmd.CommandText = sb.ToString();

                            //--if new company then get the insert id from the mysql server
                            if (c.CompanyID == 0)
                            {
                                using (MySqlDataReader rdr = cmd.ExecuteReader())
                                {
                                    if (rdr.HasRows)
                                    {
                                        // Only the first record is read: its first column is
                                        // parsed as an int into CompanyID, so a returned 42 sets
                                        // CompanyID to 42. With no rows CompanyID stays 0, and a
                                        // non-numeric value makes int.Parse throw into the catch.
                                        foreach (IDataRecord dr in rdr)
                                        {
                                            c.CompanyID = int.Parse(rdr[0].ToString());
                                            break;
                                        }
                                    }
                                    
                                }
                            }
                            else
                            {
                                cmd.ExecuteNonQuery();
                            }

                            // n counts the one company written, so a successful save returns 1.
                            n++;
                        }
                    }
                    catch (Exception ex)
                    {
                        n = 0;  //--Set number of records saved to 0----//
                        throw new Exception(ex.Message, ex.InnerException);
                    }
                } //--end using MySqlConnection------//
            }
            catch (Exception ex)
            {
                // Both catches rethrow with the caught message and inner exception, so callers
                // receive an Exception rather than a MySqlException.
                throw new Exception(ex.Message, ex.InnerException);
            }
            return n;
        }
    }
}
