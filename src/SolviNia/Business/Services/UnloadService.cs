/*
 * Reads and updates Unload records, picking a store on each call from static settings. When the
 * object-relational flag is set, reads go through a repository built at construction. Otherwise
 * the static MySQL repository is used if the connection factory's server name is "Cloud", and any
 * other server throws NotImplementedException. The constructor chosen only decides which context
 * that repository receives.
 */
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Data.DataAccess;
using LanviTia.SolviNia.Data.DataAccess.SqlServer.Repositories;
using LanviTia.SolviNia.Data.DataAccess.MySQL.Repositories;
using LanviTia.SolviNia.Data.DataAccess.MsSQL.Repositories;
using LanviTia.Generic.Data.DataAccess;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using LanviTia.Generic.Business.Services;

namespace LanviTia.SolviNia.Business.Services
{
    /// <summary>
    /// Unload service. The MySQL store is the only non-object-relational store these methods
    /// support; the SQL Server path throws NotImplementedException.
    /// </summary>
    public class UnloadService : SolviNiaContextBase
    {
        /// <summary>
        /// Set by every constructor but read only in the object-relational branches of the two read
        /// methods.
        /// </summary>
        private SqlUnloadRepository _repository = null;

        public UnloadService()
        {
            _repository = new SqlUnloadRepository(SolviNiaContextBase.SolviNiaBaseContext);
        }

        /// <summary>
        /// The argument is not read; the repository is built without a context.
        /// </summary>
        public UnloadService(bool unitOfWork)
        {
            _repository = new SqlUnloadRepository();
        }

        public UnloadService(SolviNiaContext solviNiaContext)
        {
            _repository = new SqlUnloadRepository(solviNiaContext);
        }

        public ObservableCollection<Unload> GetTourRequestUnloads(int tourRequestID)
        {
            if (SolviNiaContextBase.EntityFrameWork)
            {
                // Filters the result of the parameterless GetUnloads by tour request ID; no match
                // gives an empty collection, not null.
                return new ObservableCollection<Unload>(_repository.GetUnloads().Where(u => u.TourRequestID == tourRequestID));
            }
            else
            {
                // Ordinal, case-sensitive comparison, so a name such as "cloud" reaches the throw.
                if (CustomConnectionFactory.ServerName == "Cloud")
                {
                    return MySQLUnloadsRepository.GetTourRequestUnloads(tourRequestID);
                }
                else
                {
                    throw new NotImplementedException();
                }
            }
        }

        public ObservableCollection<Unload> GetUnloads(int vesselID)
        {
            // An ID of zero or less returns null, not an empty collection, so callers must check
            // for null.
            if (vesselID > 0)
            {
                if (SolviNiaContextBase.EntityFrameWork)
                {
                    // Wraps the repository's vessel-filtered list in a new collection; callers
                    // changing it don't alter the repository result.
                    return new ObservableCollection<Unload>(_repository.GetUnloads(vesselID));
                }
                else
                {
                    if (CustomConnectionFactory.ServerName == "Cloud")
                    {
                        return MySQLUnloadsRepository.GetUnloads(vesselID);
                    }
                    else
                    {
                        throw new NotImplementedException();
                    }
                }
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Works only against the MySQL store; the other modes throw NotImplementedException, which
        /// the catch emails, and the method then returns false.
        /// </summary>
        public Boolean ReloadUpdate(ICollection<Unload> uns)
        {
            // Only the MySQL branch returns its own value, so every other outcome, including a
            // caught exception, ends with this false.
            bool response = false;

            try
            {
                if (SolviNiaContextBase.EntityFrameWork)
                {
                    throw new NotImplementedException();
                }
                else
                {
                    if (CustomConnectionFactory.ServerName == "Cloud")
                    {
                        return MySQLUnloadsRepository.ReloadUpdate(uns);
                    }
                    else
                    {
                        throw new NotImplementedException();
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is reported and then swallowed, so callers see only the false
                // return.
                ErrorEmail.SendError(ex);
            }

            return response;
        }
    }
}
