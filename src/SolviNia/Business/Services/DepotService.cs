/*
 * Lists depots, lists reload depots, checks for duplicates, picks the next depot number and saves
 * depots. For every operation, SolviNiaContextBase.EntityFrameWork selects the instance
 * repository. Otherwise CustomConnectionFactory.ServerName picks the static MySQL repository for
 * "Cloud" and the static MsSQL repository for any other value. GetNextNumber reads the current
 * maximum number, so it must run before the new depot is saved. Save swallows exceptions after
 * passing them to ErrorEmail.SendError and returns 0 in that case.
 */
using LanviTia.Generic.Business.Services;
using LanviTia.Generic.Data.DataAccess;
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Data.DataAccess;
using LanviTia.SolviNia.Data.DataAccess.SqlServer.Repositories;
using LanviTia.SolviNia.Data.DataAccess.MySQL.Repositories;
using LanviTia.SolviNia.Data.DataAccess.MsSQL.Repositories;
using System;
using System.Collections.ObjectModel;
using System.Linq;


namespace LanviTia.SolviNia.Business.Services
{
    public class DepotService : SolviNiaContextBase
    {
        /// <summary>
        /// Only used on the Entity Framework path; the static repositories are called directly.
        /// </summary>
        private SqlDepotRepository _repository = null;

        public DepotService()
        {
            _repository = new SqlDepotRepository(SolviNiaContextBase.SolviNiaBaseContext);
        }

        public DepotService(SolviNiaContext solviNiaContext)
        {
            _repository = new SqlDepotRepository(solviNiaContext);
        }

        public DepotService(bool unitOfWork)
        {
            _repository = new SqlDepotRepository();
        }

        public ObservableCollection<Depot> GetDepots(bool showAllRecords)
        {
            if (SolviNiaContextBase.EntityFrameWork)
            {
                // The Entity Framework result is wrapped in a new ObservableCollection, whereas
                // the other stores return theirs as is.
                return new ObservableCollection<Depot>(_repository.GetDepots(showAllRecords));
            }
            else
            {
                if (CustomConnectionFactory.ServerName== "Cloud")
                {
                    return MySQLDepotRepository.GetDepots(showAllRecords);
                }
                else
                {
                    return MsSQLDepotRepository.GetDepots(showAllRecords);
                }
            }
        }

        /// <summary>
        /// Which depots count as reload depots is decided inside each store's GetReloadDepots; this
        /// method only routes the call.
        /// </summary>
        public ObservableCollection<Depot> GetReloadDepots()
        {
            if (SolviNiaContextBase.EntityFrameWork)
            {                                  
                return new ObservableCollection<Depot>(_repository.GetReloadDepots());
            }
            else
            {
                if (CustomConnectionFactory.ServerName == "Cloud")
                {
                    return MySQLDepotRepository.GetReloadDepots();
                }
                else
                {
                    return MsSQLDepotRepository.GetReloadDepots();
                }
            }
        }

        /// <summary>
        /// Returns whatever the chosen store's DuplicatesExist reports for d.
        /// </summary>
        public bool CheckForDuplicates(Depot d)
        {
            if (SolviNiaContextBase.EntityFrameWork)
            {
                return _repository.DuplicatesExist(d);
            }
            else 
            {
                if (CustomConnectionFactory.ServerName == "Cloud")
                {
                    return MySQLDepotRepository.DuplicatesExist(d);
                }
                else
                {
                    return MsSQLDepotRepository.DuplicatesExist(d);
                }
            }
        }

        /// <summary>
        /// Starts at 1, so an empty store yields 1; a highest Number of 7 yields 8.
        /// </summary>
        public int GetNextNumber()
        {
            int response = 1;

            Depot d = null;

            if (SolviNiaContextBase.EntityFrameWork)
            {
                // Requests all records with true, so depots that a filtered list would hide still
                // count toward the maximum.
                d = _repository.GetDepots(true).OrderByDescending(t => t.Number).FirstOrDefault();
            }
            else
            {
                if (CustomConnectionFactory.ServerName == "Cloud")
                {
                    // Each static store returns the depot holding the highest number, or null when
                    // there is none.
                    d = MySQLDepotRepository.GetMaxNumber();
                }
                else
                {
                    d = MsSQLDepotRepository.GetMaxNumber();
                }
            }

            if (d != null)
            {
                // The increment writes back to the fetched depot's Number as well as producing the
                // result.
                response = ++d.Number;
            }

            return response;
        }

        public int Save(Depot depot)
        {
            int response = 0;

            try
            {
                if (SolviNiaContextBase.EntityFrameWork)
                {
                    response = _repository.Save(depot);
                }
                else
                {
                    if(CustomConnectionFactory.ServerName == "Cloud")
                    {
                        response = MySQLDepotRepository.Save(depot);
                    }
                    else
                    {
                        response = MsSQLDepotRepository.Save(depot);
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are mailed, not rethrown; a return of 0 therefore may mean the save
                // failed.
                ErrorEmail.SendError(ex);
            }

            return response;
        }
    }
}
