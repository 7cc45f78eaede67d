/*
 * Lists and saves hauliers. Each call picks a store: the instance repository when
 * SolviNiaContextBase.EntityFrameWork is set. Otherwise it uses the static MySQL repository for a
 * CustomConnectionFactory.ServerName of "Cloud" and the static MsSQL repository for anything else.
 * Save does not propagate exceptions; it sends them through ErrorEmail.SendError and returns 0.
 */
using LanviTia.SolviNia.Data.DataAccess;
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Data.DataAccess.SqlServer.Repositories;
using LanviTia.SolviNia.Data.DataAccess.MySQL.Repositories;
using LanviTia.SolviNia.Data.DataAccess.MsSQL.Repositories;
using LanviTia.Generic.Data.DataAccess;
using System;
using System.Collections.ObjectModel;
using LanviTia.Generic.Business.Services;


namespace LanviTia.SolviNia.Business.Services
{
    public class HaulierService : SolviNiaContextBase
    {
        /// <summary>
        /// Read only when the Entity Framework flag is on.
        /// </summary>
        private SqlHaulierRepository _repository = null;

        public HaulierService()
        {
            _repository = new SqlHaulierRepository(SolviNiaContextBase.SolviNiaBaseContext);
        }

        public HaulierService(SolviNiaContext solviNiaContext)
        {
            _repository = new SqlHaulierRepository(solviNiaContext);
        }

        public HaulierService(bool unitOfWork)
        {
            _repository = new SqlHaulierRepository();
        }

        public ObservableCollection<Haulier> GetHauliers(bool showAllRecords)
        {
            if (SolviNiaContextBase.EntityFrameWork)
            {
                // The Entity Framework result is wrapped in a new ObservableCollection; the static
                // stores already return one.
                return new ObservableCollection<Haulier>(_repository.GetHauliers(showAllRecords));
            }
            else
            {
                if (CustomConnectionFactory.ServerName == "Cloud")
                {
                    // The comparison with "Cloud" is exact and case-sensitive.
                    return MySQLHaulierRepository.GetHauliers(showAllRecords);
                }
                else
                {
                    return MsSQLHaulierRepository.GetHauliers(showAllRecords);
                }
            }
        }

        public int Save(Haulier haulier)
        {
            int response = 0;

            try
            {
                if (SolviNiaContextBase.EntityFrameWork)
                {
                    response = _repository.Save(haulier);
                }
                else
                {
                    if (CustomConnectionFactory.ServerName == "Cloud")
                    {
                        response = MySQLHaulierRepository.Save(haulier);
                    }
                    else
                    {
                        // Any ServerName other than "Cloud", including null, ends up here.
                        response = MsSQLHaulierRepository.Save(haulier);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception stops here, and response keeps its initial 0.
                ErrorEmail.SendError(ex);
            }

            return response;
        }
    }
}
