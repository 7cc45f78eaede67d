/*
 * Provides Vessel reads, duplicate checks, saves and the next transship tanker ID, routing each
 * call to a data store. The inherited EntityFrameWork flag selects the Entity Framework repository
 * in _repository. Otherwise a CustomConnectionFactory.ServerName of "Cloud" selects the static
 * MySQL repository, and any other value the static MsSQL one. GetReloadVessels differs from the
 * rest: it checks only ServerName and ignores the flag.
 */
using LanviTia.Generic.Business.Services;
using LanviTia.Generic.Data.DataAccess;
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Business.Model.Common;
using LanviTia.SolviNia.Data.DataAccess;
using LanviTia.SolviNia.Data.DataAccess.MsSQL.Repositories;
using LanviTia.SolviNia.Data.DataAccess.MySQL.Repositories;
using LanviTia.SolviNia.Data.DataAccess.SqlServer.Repositories;
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace LanviTia.SolviNia.Business.Services
{
    public class VesselService : SolviNiaContextBase
    {
        private SqlVesselRepository _repository = null;

        /// <summary>
        /// The three constructors differ only in the context given to the repository: the base
        /// class context, the caller's context, or none.
        /// </summary>
        public VesselService()
        {
            // Uses SolviNiaBaseContext from the base class rather than a context passed in.
            _repository = new SqlVesselRepository(SolviNiaBaseContext);
        }
        public VesselService(SolviNiaContext solviNiaContext)
        {
            _repository = new SqlVesselRepository(solviNiaContext);
        }
        public VesselService(bool unitOfWork)
        {
            _repository = new SqlVesselRepository();
        }

        public ObservableCollection<Vessel> GetVessels(bool showAllRecords)
        {
            if (EntityFrameWork)
            {
                return new ObservableCollection<Vessel>(_repository.GetVessels(showAllRecords));
            }
            else
            {
                if (CustomConnectionFactory.ServerName == "Cloud")
                {
                    return MySQLVesselRepository.GetVessels(showAllRecords);
                }
                else
                {
                    return MsSQLVesselRepository.GetVessels(showAllRecords);
                }
            }

        }

        public ObservableCollection<Vessel> GetReloadVessels()
        {
            if (CustomConnectionFactory.ServerName == "Cloud")
            {
                return MySQLVesselRepository.GetReloadVessels();
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Returns one more than the highest TransshipTankerId found, or 0 when no vessel comes
        /// back; for example, a highest ID of 41 gives 42.
        /// </summary>
        public short GetNextTransshipTankerId()
        {
            short iRval = 0;
            Vessel v = null;

            if (EntityFrameWork)
            {
                // Passes true to GetVessels and sorts by ID in descending order, so the first
                // element holds the largest TransshipTankerId; FirstOrDefault yields null when
                // there are no rows.
                v = _repository.GetVessels(true).OrderByDescending(t => t.TransshipTankerId).FirstOrDefault();
            }
            else
            {
                if (CustomConnectionFactory.ServerName == "Cloud")
                {
                    v = MySQLVesselRepository.GetMaxTransshipTankerId();
                }
                else
                {
                    v = MsSQLVesselRepository.GetMaxTransshipTankerId();
                }
            }

            if (v != null)
            {
                // The prefix increment also raises TransshipTankerId on the fetched vessel object
                // itself, not only in the returned value.
                iRval = ++v.TransshipTankerId;
            }

            return iRval;
        }

        /// <summary>
        /// There is no try/catch here, so repository exceptions reach the caller.
        /// </summary>
        public bool CheckForDuplicates(Vessel v)
        {
            if (EntityFrameWork)
            {
                return _repository.DuplicatesExist(v);
            }
            else
            {
                if (CustomConnectionFactory.ServerName == "Cloud")
                {
                    return MySQLVesselRepository.DuplicatesExist(v);
                }
                else
                {
                    return MsSQLVesselRepository.DuplicatesExist(v);
                }
            }

        }

        /// <summary>
        /// Follows the same store choice as GetVessels and returns the repository's result as an
        /// int.
        /// </summary>
        public int Save(Vessel vessel)
        {
            int i = 0;

            try
            {
                if (EntityFrameWork)
                {
                    i = _repository.Save(vessel);
                }
                else
                {
                    if (CustomConnectionFactory.ServerName == "Cloud")
                    {
                        i = MySQLVesselRepository.Save(vessel);
                    }
                    else
                    {
                        i = MsSQLVesselRepository.Save(vessel);
                    }
                }
            }
            catch (Exception ex)
            {

                // The exception is emailed and swallowed, so the caller receives 0 and no
                // exception.
                ErrorEmail.SendError(ex);
            }

            return i;

        }
    }
}
