/*
 * Lists trucks, checks for duplicates, picks the next tanker id number and saves trucks. Each call
 * selects the instance repository when SolviNiaContextBase.EntityFrameWork is set. Otherwise it
 * selects the static MySQL repository when CustomConnectionFactory.ServerName is "Cloud", and the
 * static MsSQL repository for other values. GetNextTankerIdNumber derives its value from the
 * stored maximum, so it reflects only trucks already saved. Save reports exceptions through
 * ErrorEmail.SendError and returns 0.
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
    public class TruckService : SolviNiaContextBase
    {
        /// <summary>
        /// Read only on the Entity Framework path of each method.
        /// </summary>
        private SqlTruckRepository _repository = null;

        public TruckService()
        {
            _repository = new SqlTruckRepository(SolviNiaContextBase.SolviNiaBaseContext);
        }

        public TruckService(SolviNiaContext solviNiaContext)
        {
            _repository = new SqlTruckRepository(solviNiaContext);
        }

        public TruckService(bool unitOfWork)
        {            
            _repository = new SqlTruckRepository();
        }

        public ObservableCollection<Truck> GetTrucks(bool showAllRecords)
        {
            if (SolviNiaContextBase.EntityFrameWork)
            {
                // Wraps the repository result in a new ObservableCollection to match the return
                // type of the static stores.
                return new ObservableCollection<Truck>(_repository.GetTrucks(showAllRecords));
            }
            else
            {
                if (CustomConnectionFactory.ServerName == "Cloud")
                {
                    return MySQLTruckRepository.GetTrucks(showAllRecords);
                }
                else
                {
                    return MsSQLTruckRepository.GetTrucks(showAllRecords);
                }
            }
        }

        /// <summary>
        /// Returns one more than the highest TankerIdNumber, for example 12 gives 13, or 0 when no
        /// truck exists.
        /// </summary>
        public Int16 GetNextTankerIdNumber()
        {
            Int16 response = 0;

            Truck t = null;

            if (SolviNiaContextBase.EntityFrameWork)
            {
                // Passes true so every truck takes part in the maximum, then takes the first after
                // a descending sort.
                t = _repository.GetTrucks(true).OrderByDescending(tr => tr.TankerIdNumber).FirstOrDefault();
            }
            else
            {
                if (CustomConnectionFactory.ServerName == "Cloud")
                {
                    t = MySQLTruckRepository.GetMaxTankerIdNumber();
                }
                else
                {
                    t = MsSQLTruckRepository.GetMaxTankerIdNumber();
                }
            }

            if (t != null)
            {
                // The increment also updates TankerIdNumber on the fetched truck. In an unchecked
                // context, 32767 wraps to -32768.
                response = ++t.TankerIdNumber;
            }
            else
            {
                // An empty store yields 0 here, unlike DepotService, which starts numbering at 1.
                response = 0;
            }

            return response;
        }

        /// <summary>
        /// The matching rule lives in each store's DuplicatesExist; this method only routes the
        /// call.
        /// </summary>
        public bool CheckForDuplicates(Truck t)
        {
            if (SolviNiaContextBase.EntityFrameWork)
            {
                return _repository.DuplicatesExist(t);
            }
            else
            {
                if (CustomConnectionFactory.ServerName == "Cloud")
                {
                    return MySQLTruckRepository.DuplicatesExist(t);
                }
                else
                {
                    return MsSQLTruckRepository.DuplicatesExist(t);
                }
            }
        }


        public int Save(Truck truck)
        {
            int response = 0;

            try
            {
                if (SolviNiaContextBase.EntityFrameWork)
                {
                    response = _repository.Save(truck);
                }
                else
                {
                    if (CustomConnectionFactory.ServerName == "Cloud")
                    {
                        response = MySQLTruckRepository.Save(truck);
                    }
                    else
                    {
                        response = MsSQLTruckRepository.Save(truck);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is mailed and not rethrown, so a 0 result may mean the save
                // failed.
                ErrorEmail.SendError(ex);
            }

            return response;
        }
    }
}
