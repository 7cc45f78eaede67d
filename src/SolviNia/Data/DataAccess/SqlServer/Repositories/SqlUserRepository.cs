/*
 * Reads, saves and deletes User rows through one SolviNiaContext that is passed in or created by
 * the parameterless constructor. Reads are untracked and deferred. Save and Delete each dispose
 * the context in a using block, so only one of them can run per instance, and any pending query
 * must be enumerated first.
 */
using System;
using System.Linq;
using LanviTia.Generic.Business.Model;

namespace LanviTia.SolviNia.Data.DataAccess.SqlServer.Repositories
{
    public class SqlUserRepository
    {
        // Use only one instance of Entity Framework
        // for speed and to prevent memory leaks
        private SolviNiaContext dc = null;

        public SqlUserRepository(SolviNiaContext solviNiaContext)
        {
            this.dc = solviNiaContext;
        }

        public SqlUserRepository()
        {
            this.dc = new SolviNiaContext();
        }

        public System.Linq.IQueryable<User> GetUsers(bool showAllRecords)
        {
            System.Linq.IQueryable<User> users;

            // True includes soft-deleted users; false returns only those whose IsDeleted is false.
            if (showAllRecords)
            {
                users = dc.Users.AsNoTracking()
                    .Select(s => s);

            }
            else
            {
                users = dc.Users.AsNoTracking()
                    .Where(s => !s.IsDeleted);
            }

            return users;

        }

        /// <summary>
        /// Matches on Email, leaving out the user's own row, so an existing user being edited
        /// keeps its email.
        /// </summary>
        public bool DuplicatesExist(User _u)
        {
            // There is no IsDeleted filter here, so an email held by a soft-deleted user still
            // counts as a duplicate.
            return dc.Users.AsNoTracking()
            .Select(u => u)
            .Any(u => u.Email == _u.Email && u.UserID != _u.UserID);
        }

        public int Save(User user)
        {
            using (dc)
            {
                try
                {
                    if (user.UserID != 0)
                    {
                        // Copies the passed user's values onto the tracked row from Find; an
                        // unknown UserID leaves existing null and the Entry call fails into the
                        // catch.
                        var existing = dc.Users.Find(user.UserID);
                        dc.Entry(existing).CurrentValues.SetValues(user);
                    }
                    else
                        dc.Entry(user).State = System.Data.Entity.EntityState.Added;

                    dc.SaveChanges();

                    return user.UserID;

                }
                catch (Exception ex)
                {
                    throw new System.NotImplementedException(ex.Message, ex.InnerException);
                }
            }
        }

        public int Delete(User user)
        {
            using (dc)
            {
                try
                {
                    // Removes the row outright rather than setting IsDeleted; an untracked user is
                    // attached by Entry and then marked Deleted. The return is the count
                    // SaveChanges reports, 1 for one removed user.
                    dc.Entry(user).State = System.Data.Entity.EntityState.Deleted;

                    return dc.SaveChanges();
                }
                catch (Exception ex)
                {
                    throw new System.NotImplementedException(ex.Message, ex.InnerException);
                }
            }
        }
    }
}
