/*
 * Lists and saves error codes against one of three stores. The store is chosen per call: the
 * instance repository when SolviNiaContextBase.EntityFrameWork is set, the static MySQL repository
 * when CustomConnectionFactory.ServerName is "Cloud", and the static MsSQL repository otherwise.
 * Save reports any exception through ErrorEmail.SendError and returns 0 instead of throwing.
 */
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Data.DataAccess;
using LanviTia.SolviNia.Data.DataAccess.SqlServer.Repositories;
using LanviTia.SolviNia.Data.DataAccess.MySQL.Repositories;
using LanviTia.SolviNia.Data.DataAccess.MsSQL.Repositories;
using LanviTia.Generic.Data.DataAccess;
using System;
using System.Collections.ObjectModel;
using LanviTia.Generic.Business.Services;

namespace LanviTia.SolviNia.Business.Services
{
    public class ErrorCodeService : SolviNiaContextBase
    {
        /// <summary>
        /// Built by whichever constructor is used; only read on the Entity Framework path.
        /// </summary>
        private SqlErrorCodeRepository _repository = null;

        public ErrorCodeService()
        {
            _repository = new SqlErrorCodeRepository(SolviNiaContextBase.SolviNiaBaseContext);
        }

        public ErrorCodeService(SolviNiaContext solviNiaContext)
        {
            _repository = new SqlErrorCodeRepository(solviNiaContext);
        }

        public ErrorCodeService(bool unitOfWork)
        {
            _repository = new SqlErrorCodeRepository();
        }

        public ObservableCollection<ErrorCode> GetErrorCodes(bool showAllRecords)
        {
            if (SolviNiaContextBase.EntityFrameWork)
            {
                // Copies the repository result into a new ObservableCollection so all three paths
                // return the same type.
                return new ObservableCollection<ErrorCode>(_repository.GetErrorCodes(showAllRecords));
            }
            else
            {
                if (CustomConnectionFactory.ServerName == "Cloud")
                {
                    return MySQLErrorCodeRepository.GetErrorCodes(showAllRecords);
                }
                else
                {
                    return MsSQLErrorCodeRepository.GetErrorCodes(showAllRecords);
                }
            }
        }

        /// <summary>
        /// The returned int is passed through unchanged from the selected store.
        /// </summary>
        public int Save(ErrorCode errorCode)
        {
            int response = 0;

            try
            {
                if (SolviNiaContextBase.EntityFrameWork)
                {
                    response = _repository.Save(errorCode);
                }
                else
                {
                    if (CustomConnectionFactory.ServerName == "Cloud")
                    {
                        response = MySQLErrorCodeRepository.Save(errorCode);
                    }
                    else
                    {
                        response = MsSQLErrorCodeRepository.Save(errorCode);
                    }
                }
            }
            catch (Exception ex)
            {
                // Swallowed after mailing, so the caller receives the initial 0.
                ErrorEmail.SendError(ex);
            }

            return response;
        }
    }
}
