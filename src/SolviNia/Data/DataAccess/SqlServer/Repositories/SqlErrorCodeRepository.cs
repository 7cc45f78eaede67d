/*
 * Reads and writes ErrorCode rows in the same way as the depot repository: an untracked list that
 * can include soft-deleted codes, and a single insert-or-update that returns the code's ID. Save
 * disposes the context it holds.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using System.Data.Entity;
using LanviTia.SolviNia.Business.Model;

namespace LanviTia.SolviNia.Data.DataAccess.SqlServer.Repositories
{
    public class SqlErrorCodeRepository
    {
        private SolviNiaContext dc = null;

        public SqlErrorCodeRepository(SolviNiaContext solviNiaContext)
        {
            dc = solviNiaContext;
        }

        public SqlErrorCodeRepository()
        {
            dc = new SolviNiaContext();
        }

        public IQueryable<ErrorCode> GetErrorCodes(bool showAllRecords)
        {
            IQueryable<ErrorCode> e;
            if (showAllRecords)
            {
                e = dc.ErrorCodes.AsNoTracking().Select(s => s);
            }
            else
            {
                // Leaves out codes flagged IsDeleted unless showAllRecords is true.
                e = dc.ErrorCodes.AsNoTracking().Where(s => s.IsDeleted == false);
            }
            return e;
        }

        public int Save(ErrorCode errorCode)
        {
            using (dc)
            {
                try
                {
                    // ID 0 inserts a new code; any other ID loads the stored code and copies the
                    // passed values onto it.
                    if (errorCode.ErrorCodeID != 0)
                    {
                        ErrorCode entry = dc.ErrorCodes.Find(errorCode.ErrorCodeID);
                        dc.Entry(entry).CurrentValues.SetValues(errorCode);
                    }
                    else
                    {
                        dc.Entry(errorCode).State = System.Data.Entity.EntityState.Added;
                    }
                    dc.SaveChanges();
                    // After an insert this holds the database-assigned key.
                    return errorCode.ErrorCodeID;
                }
                catch (Exception exp)
                {
                    throw new NotImplementedException(exp.Message, exp.InnerException);
                }
            }
        }

    }
}
