/*
 * Stores tour requests together with their child collections. The Exists overloads check for
 * requests by processing status and by CSV filename. Save gives each child a distinct temporary
 * negative ID, marks the whole graph Added, and writes it only if ProcessWebRequest.Update returns
 * true. Update marks an existing request modified and inserts its new errors, and
 * DeleteProcessedFailed removes every request below a given status. Save, Update and
 * DeleteProcessedFailed each dispose the context they hold, so only one of them can run on an
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SqlClient;
using System.Data.Entity;
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Business.Model.Common;
using System.Transactions;
using LanviTia.Generic.Data.DataAccess;
using LanviTia.SolviNia.Business.WebServices;

namespace LanviTia.SolviNia.Data.DataAccess.SqlServer.Repositories
{
    public class SqlTourRequestRepository
    {
        private SolviNiaContext dc = null;

        public SqlTourRequestRepository(SolviNiaContext solviNiaContext)
        {
            dc = solviNiaContext;
        }

        public SqlTourRequestRepository()
        {
            dc = new SolviNiaContext();
        }

        public bool Exists(ProcessStatus processStatus)
        {
            // Compares the stored short with the enum cast to short, so this is true when any
            // request has not yet reached the given status; it relies on the numeric order of the
            // ProcessStatus values.
            return dc.TourRequests.AsNoTracking().Select(t => t).Any(t => t.ProcessStatus < (short)processStatus);
        }
        public bool Exists(string _CSVFilename)
        {
            return dc.TourRequests.AsNoTracking().Select(t => t).Any(t => t.CSVFilename == _CSVFilename);
        }
        public bool Exists(string _CSVFilename, ProcessStatus processStatus)
        {
            // True only when a single request matches both the filename and this exact status.
            return dc.TourRequests.AsNoTracking().Select(t => t).Any(t => (t.ProcessStatus == (short)processStatus && t.CSVFilename == _CSVFilename));
        }

        public int Save(TourRequest tr, Company c, List<Error> _er, List<Depot> _d, string cSVFileName, string logoEmail, string processedFullFileName, string defaultImportPath)
        {
            using (dc)
            {
                try
                {
                    // Numbering starts at minus the count and goes up by one, so three cips get
                    // -3, -2 and -1: distinct negative IDs within each collection.
                    int cipIndex = 0;
                    if (tr.Cips != null)
                    {
                        cipIndex = tr.Cips.Count() * -1;
                        foreach (Cip cip in tr.Cips)
                        {
                            cip.CipID = cipIndex++;
                        }
                    }
                    // Unlike Cips and SolviNiaCSVs, Drivers, Vendors, Routes and Unloads are not
                    // null-checked and must be non-null.
                    int driverIndex = tr.Drivers.Count() * -1;
                    foreach (Driver driver in tr.Drivers)
                    {
                        driver.DriverID = driverIndex++;
                    }
                    int vendorIndex = tr.Vendors.Count() * -1;
                    foreach (Vendor vendor in tr.Vendors)
                    {
                        vendor.VendorID = vendorIndex++;
                    }
                    int routeIndex = tr.Routes.Count() * -1;
                    foreach (Route route in tr.Routes)
                    {
                        route.RouteID = routeIndex++;
                    }
                    int unloadIndex = tr.Unloads.Count() * -1;
                    foreach (Unload unload in tr.Unloads)
                    {
                        unload.UnloadID = unloadIndex++;
                    }
                    if (tr.SolviNiaCSVs != null)
                    {
                        int solviNiaCSVIndex = tr.SolviNiaCSVs.Count() * -1;
                        foreach (SolviNiaCSV solviNiaCSV in tr.SolviNiaCSVs)
                        {
                            solviNiaCSV.SolviNiaCSVID = solviNiaCSVIndex++;
                        }
                    }

                    // Setting Added on the root also adds any untracked entities reachable from
                    // it, so the numbered children are inserted with the request.
                    dc.Entry(tr).State = System.Data.Entity.EntityState.Added;

                    // Changes are written only if ProcessWebRequest.Update returns true; otherwise
                    // nothing is saved and the request's ID comes back unchanged.
                    if (ProcessWebRequest.Update(c, tr, _er, _d, cSVFileName, logoEmail, processedFullFileName, defaultImportPath))
                    {
                        dc.SaveChanges();
                    }
                    // After a save this is the key assigned to the inserted request.
                    return tr.TourRequestID;
                }
                catch (System.Data.Entity.Validation.DbEntityValidationException dbe)
                {
                    // Validation errors are passed to DbEntityValidation.Exception, and its result
                    // is thrown.
                    throw DbEntityValidation.Exception(dbe);
                }
                catch (System.Data.Entity.Core.UpdateException ue)
                {
                    // Rethrown with the same message and inner exception, so callers can still
                    // catch UpdateException.
                    throw new System.Data.Entity.Core.UpdateException(ue.Message, ue.InnerException);
                }
                catch (Exception exc)
                {
                    throw new Exception(exc.Message, exc.InnerException);
                }
            }
        }

        public int Update(TourRequest tr)
        {
            using (dc)
            {
                try
                {
                   
                    if (tr.Errors != null)
                    {
                        // Only errors with an ID below 1 are renumbered, but the start is minus
                        // the count of all errors. Example: two saved errors (IDs 10 and 11) and
                        // two new ones give the new ones -4 and -3.
                        int errorIndex = tr.Errors.Count() * -1;
                        foreach (Error e in tr.Errors.Where(e => e.ErrorID<1))
                        {
                            e.ErrorID = errorIndex++;
                        }
                    }
   

                    // Setting Modified attaches the request graph, and the children are attached
                    // as Unchanged, so new errors must be marked Added below or they would not be
                    // inserted.
                    dc.Entry(tr).State = System.Data.Entity.EntityState.Modified;

                    if (tr.Errors != null)
                    {
                        // Filters again on ID below 1; the errors renumbered above all still
                        // qualify, and the saved ones keep their state.
                        foreach (Error e in tr.Errors.Where(e => e.ErrorID < 1))
                        {
                            dc.Entry(e).State = System.Data.Entity.EntityState.Added;
                        }
                    }
                    dc.SaveChanges();
          
                    return tr.TourRequestID;
                }
                catch (System.Data.Entity.Validation.DbEntityValidationException dbe)
                {
                    throw DbEntityValidation.Exception(dbe);
                }
                catch (System.Data.Entity.Core.UpdateException ue)
                {
                    throw new System.Data.Entity.Core.UpdateException(ue.Message, ue.InnerException);
                }
                catch (Exception exc)
                {
                    throw new Exception(exc.Message, exc.InnerException);
                }
            }
        }

        public int DeleteProcessedFailed(ProcessStatus processStatus)
        {
            int processedFails;
            using (dc)
            {
                try
                {
                    // The requests are loaded untracked and each one is then attached in the
                    // Deleted state, so the query is what limits the deletion.
                    IQueryable<TourRequest> tourRequestsProcessedFails = dc.TourRequests.AsNoTracking().Select(tr => tr).Where(tr => tr.ProcessStatus < (short)processStatus);

                    foreach (TourRequest trpf in tourRequestsProcessedFails)
                    {
                        dc.Entry(trpf).State = System.Data.Entity.EntityState.Deleted;
                    }
                    // SaveChanges returns the number of entries written, which is what the method
                    // returns.
                    processedFails = dc.SaveChanges();
                }
                catch (Exception exp)
                {
                    throw new NotImplementedException(exp.Message, exp.InnerException);
                }
                return processedFails;
            }
        }
    }
}
