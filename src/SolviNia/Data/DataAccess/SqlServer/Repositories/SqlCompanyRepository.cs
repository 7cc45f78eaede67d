/*
 * Reads and writes the Company table through one SolviNiaContext, which is either passed in or
 * created by the parameterless constructor. GetCompany returns an untracked query, Save inserts or
 * updates a single company, and Backup runs a full SQL Server backup of the SolviNia database.
 * Save disposes the context it holds, so it must be the last call made on an instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data.Entity;
using LanviTia.SolviNia.Business.Model;
using System.Transactions;

namespace LanviTia.SolviNia.Data.DataAccess.SqlServer.Repositories
{
    public class SqlCompanyRepository
    {
        private SolviNiaContext dc = null;

        public SqlCompanyRepository(SolviNiaContext solviNiaContext)
        {
            dc = solviNiaContext;
        }

        public SqlCompanyRepository()
        {
            dc = new SolviNiaContext();
        }

        public IQueryable<Company> GetCompany()
        {
            IQueryable<Company> c = null;
            try
            {
                // AsNoTracking only builds the query, and rows load when the caller enumerates it;
                // this try therefore covers building the query, not reading rows.
                c = dc.Company.AsNoTracking();
            }
            catch (Exception exc)
            {
                // Collects the message of the exception and of up to two levels of inner
                // exceptions.
                StringBuilder builder = new StringBuilder();
                builder.AppendLine(exc.Message);
                if (exc.InnerException != null)
                {
                    builder.AppendLine(exc.InnerException.Message);
                    if (exc.InnerException.InnerException != null)
                    {
                        builder.AppendLine(exc.InnerException.InnerException.Message);
                    }
                }
                // Gets the connection string the factory gives this context's full type name, then
                // removes the Password and Pwd keys so the thrown message does not carry a
                // password; removing a key that is not present has no effect.
                Generic.Data.DataAccess.CustomConnectionFactory ccf = new Generic.Data.DataAccess.CustomConnectionFactory();
                string conn = ccf.CreateConnection("LanviTia.SolviNia.Data.DataAccess.SolviNiaContext").ConnectionString;
                System.Data.Common.DbConnectionStringBuilder csb = new System.Data.Common.DbConnectionStringBuilder();
                csb.ConnectionString = conn;
                csb.Remove("Password");
                csb.Remove("Pwd");
                builder.AppendLine("Connection String: " + csb.ConnectionString);
                throw new Exception(builder.ToString());
            }
            return c;
        }

        public int Save(Company company)
        {
            using (dc)
            {
                try
                {
                    // A nonzero ID means the row already exists: Find loads the tracked copy, and
                    // SetValues copies the scalar values of the passed company onto it. An ID of 0
                    // means the company is marked Added and inserted.
                    if (company.CompanyID != 0)
                    {
                        
                        Company entry = dc.Company.Find(company.CompanyID);
                        dc.Entry(entry).CurrentValues.SetValues(company);
                    }
                    else
                    {
                        dc.Entry(company).State = System.Data.Entity.EntityState.Added;
                    }
                    // Returns the number of entries written, not the company's ID, unlike the
                    // other repositories' Save methods.
                    return dc.SaveChanges();
                }
                catch (Exception exp)
                {
                    throw new NotImplementedException(exp.Message, exp.InnerException);
                }
            }
        }

        public bool Backup(string filename)
        {
            bool backuped = false;
            try
            {
                // The target file goes in as the @filename parameter; FORMAT and INIT overwrite
                // the media in that file, and STATS = 10 reports progress every 10 percent.
                string sqlCommand = @"BACKUP DATABASE [SolviNia] TO  DISK = @filename WITH FORMAT, INIT,  NAME = N'SolviNia-Full Database Backup', SKIP, NOREWIND, NOUNLOAD,  STATS = 10";
                // SQL Server does not allow BACKUP inside a transaction, so none is opened; a null
                // filename is sent as an empty string.
                dc.Database.ExecuteSqlCommand(TransactionalBehavior.DoNotEnsureTransaction, sqlCommand, new SqlParameter("@filename", filename ?? string.Empty));
                backuped = true;
            }
            catch (Exception exp)
            {
                throw new NotImplementedException(exp.Message, exp.InnerException);
            }
            return backuped;
        }

    }
}
