/*
 * Reads, saves and backs up the company record, choosing a data store on every call. When
 * SolviNiaContextBase.EntityFrameWork is set, the instance repository is used. Otherwise the
 * static MySQL repository is used when CustomConnectionFactory.ServerName equals "Cloud", and the
 * static MsSQL repository is used for any other value. The constructors only decide how the
 * instance repository is built. Any exception is rethrown as a new Exception that carries the
 * caught message and the caught exception's own inner exception.
 */
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Data.DataAccess;
using LanviTia.SolviNia.Data.DataAccess.SqlServer.Repositories;
using LanviTia.SolviNia.Data.DataAccess.MySQL.Repositories;
using LanviTia.Generic.Data.DataAccess;
using System;
using System.Linq;

namespace LanviTia.SolviNia.Business.Services
{
    public class CompanyService : SolviNiaContextBase
    {
        /// <summary>
        /// Used only on the Entity Framework path and by Backup; the static repositories need no
        /// instance.
        /// </summary>
        private SqlCompanyRepository _repository = null;

        public CompanyService()
        {
            // Shares the single context held by SolviNiaContextBase, so changes tracked there are
            // seen by other services built the same way.
            _repository = new SqlCompanyRepository(SolviNiaContextBase.SolviNiaBaseContext);
        }

        public CompanyService(SolviNiaContext solviNiaContext)
        {
            _repository = new SqlCompanyRepository(solviNiaContext);
        }

        /// <summary>
        /// Builds the repository with its parameterless constructor instead of passing a context.
        /// </summary>
        public CompanyService(bool unitOfWork)
        {
            _repository = new SqlCompanyRepository();
        }

        public Company GetCompany()
        {
            Company response = null;

            try
            {
                if (SolviNiaContextBase.EntityFrameWork)
                {
                    // FirstOrDefault yields null when the store holds no company, so callers must
                    // handle a null result.
                    response = _repository.GetCompany().FirstOrDefault();
                }
                else
                {
                    // The comparison is ordinal and case-sensitive, so a value such as "cloud"
                    // selects the MsSQL branch.
                    if (CustomConnectionFactory.ServerName == "Cloud")
                    {
                        response = MySQLCompanyRepository.GetCompany();
                    }
                    else
                    {
                        response = Data.DataAccess.MsSQL.Repositories.MsSQLCompanyRepository.GetCompany();
                    }
                }
            }
            catch (Exception ex)
            {
                // The new exception's inner exception is ex.InnerException, not ex, so the caught
                // exception's type and stack trace are not carried along.
                throw new Exception(ex.Message, ex.InnerException);
            }

            return response;
        }

        public int Save(Company company)
        {
            int response = 0;

            try
            {
                if (SolviNiaContextBase.EntityFrameWork)
                {
                    response = _repository.Save(company);
                }
                else
                {
                    if (CustomConnectionFactory.ServerName == "Cloud")
                    {
                        response = MySQLCompanyRepository.Save(company);
                    }
                    else
                    {
                        response = Data.DataAccess.MsSQL.Repositories.MsSQLCompanyRepository.Save(company);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex.InnerException);
            }

            return response;
        }

        public bool Backup(string filename)
        {
            bool response = false;

            try
            {
                // Backup ignores the EntityFrameWork flag and always goes through the instance
                // repository.
                response = _repository.Backup(filename);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message, ex.InnerException);
            }

            return response;
        }
    }
}
