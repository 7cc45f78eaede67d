/*
 * Records and queries tour requests imported from CSV files. Only Exists(string) and Save pick a
 * store at call time: the instance repository when SolviNiaContextBase.EntityFrameWork is set,
 * else MySQL for a ServerName of "Cloud" and MsSQL otherwise. The other Exists overloads and
 * DeleteProcessedFailed always use the instance repository. Update only acts when the Entity
 * Framework flag is on and returns 0 otherwise. Save swallows exceptions after sending them
 * through ErrorEmail.SendError.
 */
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Data.DataAccess;
using LanviTia.SolviNia.Data.DataAccess.SqlServer.Repositories;
using LanviTia.SolviNia.Data.DataAccess.MySQL.Repositories;
using LanviTia.SolviNia.Data.DataAccess.MsSQL.Repositories;
using LanviTia.Generic.Data.DataAccess;
using System;
using System.Collections.Generic;
using LanviTia.Generic.Business.Services;

namespace LanviTia.SolviNia.Business.Services
{
    public class TourRequestService : SolviNiaContextBase
    {
        /// <summary>
        /// Used unconditionally by several methods, so it must be built even when the flag selects
        /// a static store.
        /// </summary>
        private SqlTourRequestRepository _repository = null;

        public TourRequestService()
        {
            _repository = new SqlTourRequestRepository(SolviNiaContextBase.SolviNiaBaseContext);
        }

        public TourRequestService(bool unitOfWork)
        {
            _repository = new SqlTourRequestRepository();
        }

        public TourRequestService(SolviNiaContext solviNiaContext)
        {
            _repository = new SqlTourRequestRepository(solviNiaContext);
        }

        /// <summary>
        /// Always goes to the instance repository, whatever the EntityFrameWork flag or ServerName.
        /// </summary>
        public bool Exists(string cSVFilename, ProcessStatus processStatus)
        {
            return _repository.Exists(cSVFilename, processStatus);
        }

        /// <summary>
        /// This overload checks by file name alone and, unlike the other two, routes to the store
        /// chosen by the flag and ServerName.
        /// </summary>
        public bool Exists(string cSVFilename)
        {
            if (SolviNiaContextBase.EntityFrameWork)
            {
                return _repository.Exists(cSVFilename);
            }
            else
            {
                if (CustomConnectionFactory.ServerName == "Cloud")
                {
                    return MySQLTourRequestRepository.Exists(cSVFilename);
                }
                else
                {
                    return MsSQLTourRequestRepository.Exists(cSVFilename);
                }
            }
        }

        /// <summary>
        /// Like the two-argument overload, this ignores the store selection and queries the
        /// instance repository.
        /// </summary>
        public bool Exists(ProcessStatus processStatus)
        {
            return _repository.Exists(processStatus);
        }

        /// <summary>
        /// Deletes through the instance repository only, and passes back its int result unchanged.
        /// </summary>
        public int DeleteProcessedFailed(ProcessStatus processStatus)
        {
            return _repository.DeleteProcessedFailed(processStatus);
        }

        /// <summary>
        /// melvoDor is forwarded only to the MySQL and SQL Server stores; the object-relational
        /// path does not receive it.
        /// </summary>
        public int Save(TourRequest tr, Company c, List<Error> _er, List<Depot> _d, string cSVFileName, string logoEmail, string processedFullFileName, string defaultImportPath, bool melvoDor)
        {
            // Stays 0 when the selected store throws, because the catch does not assign it.
            int response = 0;

            try
            {
                if (SolviNiaContextBase.EntityFrameWork)
                {
                    response = _repository.Save(tr, c, _er, _d, cSVFileName, logoEmail, processedFullFileName, defaultImportPath);
                }
                else
                {
                    if (CustomConnectionFactory.ServerName == "Cloud")
                    {
                        response = MySQLTourRequestRepository.Save(tr, c, _er, _d, cSVFileName, logoEmail, processedFullFileName, defaultImportPath, melvoDor);
                    }
                    else
                    {
                        response = MsSQLTourRequestRepository.Save(tr, c, _er, _d, cSVFileName, logoEmail, processedFullFileName, defaultImportPath, melvoDor);
                    }
                }
            }
            catch (Exception ex)
            {
                // Mailed and swallowed, so callers see 0 rather than an exception.
                ErrorEmail.SendError(ex);
            }

            return response;
        }

        /// <summary>
        /// With the EntityFrameWork flag off, no store is called and 0 is returned.
        /// </summary>
        public int Update(TourRequest tr)
        {
            int response = 0;

            if (SolviNiaContextBase.EntityFrameWork)
            {
                response = _repository.Update(tr);
            }

            return response;
        }
    }
}
