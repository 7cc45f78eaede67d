/*
 * Lists unloads for a depot and records a trans-ship vehicle against an existing unload through
 * one SolviNiaContext. GetTransShipUnloads uses the same join and filter as
 * SqlUnloadRepository.GetUnloads(depotID). Save inserts the vehicle, disposes the context and
 * turns each failure into a plain Exception, so the instance can't be used after it.
 */
using LanviTia.SolviNia.Business.Model;
using LanviTia.Generic.Business.Model;
using System;
using System.Data.Entity;
using System.Linq;
using System.Text;

namespace LanviTia.SolviNia.Data.DataAccess.SqlServer.Repositories
{
    public class SqlUnloadTransShipVehicleRepository
    {
        // Use only one instance of Entity Framework
        // for speed and to prevent memory leaks
        private SolviNiaContext dc = null;

        public SqlUnloadTransShipVehicleRepository(SolviNiaContext solviNiaContext)
        {
            this.dc = solviNiaContext;
        }

        public SqlUnloadTransShipVehicleRepository()
        {
            this.dc = new SolviNiaContext();
        }

        public IQueryable<Unload> GetTransShipUnloads(int depotID)
        {
            // Only unloads whose tour request belongs to depotID and whose RecievingCustNo is 0
            // are returned, ordered by LoadStartDate ascending.
            IQueryable<Unload> unloads = from u in dc.Unloads.AsNoTracking()
                                         join t in dc.TourRequests
                                             on u.TourRequestID equals t.TourRequestID
                                         where t.DepotID == depotID
                                             && u.RecievingCustNo == 0
                                         orderby u.LoadStartDate
                                         select u;
            return unloads;
        }

        public int Save(UnloadTransShipVehicle u)
        {
            using (dc)
            {
                try
                {
                    // The unload (with the tour request and depot read through it) is already
                    // stored: attached unchanged, it is not inserted again with the vehicle.
                    dc.Unloads.Attach(u.Unload);
                    // The unload must be attached before this line, because setting a new entity
                    // to Added also adds the untracked entities reachable from it, which would
                    // include the unload. A null Unload makes Attach throw into the general catch.
                    dc.Entry(u).State = EntityState.Added;
                    dc.SaveChanges();
                    return u.UnloadTransShipVehicleID; //returns UnloadTransShipVehicleID

                }
                catch (System.Data.Entity.Validation.DbEntityValidationException dbEx)
                {
                    // Builds one header line per invalid entity with its type name and state, then
                    // one line per failing property giving its name, its current value on the
                    // entry and the error message.
                    StringBuilder sb = new StringBuilder();

                    foreach (var validationErrors in dbEx.EntityValidationErrors)
                    {
                        sb.AppendLine(string.Format("Entity of type {0} in state {1} has the following validation errors:",
                            validationErrors.Entry.Entity.GetType().Name, validationErrors.Entry.State));

                        foreach (var validationError in validationErrors.ValidationErrors)
                        {
                            sb.AppendLine(string.Format("- Property: \"{0}\", Value: \"{1}\", Error: \"{2}\"",
                                validationError.PropertyName,
                                validationErrors.Entry.CurrentValues.GetValue<object>(validationError.PropertyName),
                                validationError.ErrorMessage));
                        }
                    }

                    // The collected text becomes the message, and the validation exception's own
                    // inner exception is passed on.
                    throw new Exception(sb.ToString(), dbEx.InnerException);
                }
                catch (System.Data.Entity.Core.UpdateException uEx)
                {
                    throw new Exception(uEx.Message, uEx.InnerException);
                }
                catch (Exception ex)
                {
                    throw new Exception(ex.Message, ex.InnerException);
                }
            }
        }








    }
}
