/*
 * Lists, numbers, checks and saves customers. Each public method routes to the instance repository
 * when SolviNiaContextBase.EntityFrameWork is set. Otherwise it uses the static MySQL repository
 * when CustomConnectionFactory.ServerName is "Cloud", and the static MsSQL repository otherwise.
 * GetNextNumber is meant to be called before a new customer is saved, and CheckForDuplicates
 * before Save. Save does not rethrow. It reports the exception through ErrorEmail.SendError and
 * returns 0.
 */
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Data.DataAccess;
using LanviTia.SolviNia.Data.DataAccess.SqlServer.Repositories;
using LanviTia.SolviNia.Data.DataAccess.MySQL.Repositories;
using LanviTia.SolviNia.Data.DataAccess.MsSQL.Repositories;
using LanviTia.Generic.Data.DataAccess;
using System.Collections.ObjectModel;
using System.Linq;
using System;
using LanviTia.Generic.Business.Services;

namespace LanviTia.SolviNia.Business.Services
{
    public class CustomerService : SolviNiaContextBase
    {
        private SqlCustomerRepository _repository = null;

        public CustomerService()
        {
            _repository = new SqlCustomerRepository(SolviNiaContextBase.SolviNiaBaseContext);
        }

        public CustomerService(SolviNiaContext solviNiaContext)
        {
            _repository = new SqlCustomerRepository(solviNiaContext);
        }

        public CustomerService(bool unitOfWork)
        {
            _repository = new SqlCustomerRepository();
        }

        /// <summary>
        /// Only the Entity Framework result is copied into a new ObservableCollection; the other
        /// two stores hand back their own collection directly.
        /// </summary>
        public ObservableCollection<Customer> GetCustomers(bool showAllRecords)
        {
            if (SolviNiaContextBase.EntityFrameWork)
            {
                return new ObservableCollection<Customer>(_repository.GetCustomers(showAllRecords));
            }
            else
            {
                if (CustomConnectionFactory.ServerName == "Cloud")
                {
                    return MySQLCustomerRepository.GetCustomers(showAllRecords);
                }
                else
                {
                    return MsSQLCustomerRepository.GetCustomers(showAllRecords);
                }
            }
        }

        /// <summary>
        /// Returns one more than the highest CustNumber, for example 41 gives 42, or 0 when no
        /// customer exists.
        /// </summary>
        public short GetNextNumber()
        {
            short response = 0;

            Customer c = null;

            if (SolviNiaContextBase.EntityFrameWork)
            {
                // Passes true so that every customer counts toward the maximum, then sorts
                // descending and takes the first.
                c = _repository.GetCustomers(true).OrderByDescending(cust => cust.CustNumber).FirstOrDefault();
            }
            else
            {
                if (CustomConnectionFactory.ServerName == "Cloud")
                {
                    c = MySQLCustomerRepository.GetMaxCode();
                }
                else
                {
                    c = MsSQLCustomerRepository.GetMaxCode();
                }
            }

            if (c != null)
            {
                // The pre-increment also changes CustNumber on the fetched customer object. In an
                // unchecked context a maximum of 32767 wraps to -32768.
                response = ++c.CustNumber;
            }
            else
            {
                // An empty store gives 0 here, whereas DepotService.GetNextNumber starts at 1.
                response = 0;
            }

            return response;
        }

        public bool CheckForDuplicates(Customer c)
        {
            if (SolviNiaContextBase.EntityFrameWork)
            {
                // The result is produced by each store's own DuplicatesExist; this method adds no
                // matching rule of its own.
                return _repository.DuplicatesExist(c);
            }
            else
            {
                if (CustomConnectionFactory.ServerName == "Cloud")
                {
                    return MySQLCustomerRepository.DuplicatesExist(c);
                }
                else
                {
                    return MsSQLCustomerRepository.DuplicatesExist(c);
                }
            }
        }

        public int Save(Customer customer)
        {
            int response = 0;

            try
            {
                if (SolviNiaContextBase.EntityFrameWork)
                {
                    response = _repository.Save(customer);
                }
                else
                {
                    if (CustomConnectionFactory.ServerName == "Cloud")
                    {
                        response = MySQLCustomerRepository.Save(customer);
                    }
                    else
                    {
                        response = MsSQLCustomerRepository.Save(customer);
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is mailed and swallowed, so a failure and a store that returns 0
                // look the same to the caller.
                ErrorEmail.SendError(ex);
            }

            return response;
        }
    }
}
