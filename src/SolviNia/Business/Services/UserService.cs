/*
 * Reads, checks, saves and deletes User records, choosing a data store on every call. When the
 * inherited EntityFrameWork flag is set, the Entity Framework repository in _repository is used.
 * Otherwise CustomConnectionFactory.ServerName decides: "Cloud" routes to the static MySQL
 * repository and any other value to the static MsSQL one. Each public method repeats this
 * three-way choice, and Save and Delete report exceptions by email instead of throwing them.
 */
using LanviTia.Generic.Business.Model;
using LanviTia.Generic.Business.Services;
using LanviTia.Generic.Data.DataAccess;
using LanviTia.SolviNia.Business.Model.Common;
using LanviTia.SolviNia.Data.DataAccess;
using LanviTia.SolviNia.Data.DataAccess.MsSQL.Repositories;
using LanviTia.SolviNia.Data.DataAccess.MySQL.Repositories;
using LanviTia.SolviNia.Data.DataAccess.SqlServer.Repositories;
using System;
using System.Collections.ObjectModel;

namespace LanviTia.SolviNia.Business.Services
{
    public class UserService : SolviNiaContextBase
    {
        
        /// <summary>
        /// Used only on the EntityFrameWork path; the MySQL and MsSQL repositories are called
        /// statically and need no instance.
        /// </summary>
        private SqlUserRepository _repository = null;

        public UserService(SolviNiaContext solviNiaContext)
        { 
            _repository = new SqlUserRepository(solviNiaContext);
        }

        /// <summary>
        /// Creates the repository with no context argument, unlike the overload that passes one in.
        /// </summary>
        public UserService(bool unitOfWork)
        {
            _repository = new SqlUserRepository();
        }

        /// <summary>
        /// showAllRecords is passed unchanged to whichever repository is chosen.
        /// </summary>
        public ObservableCollection<User> GetUsers(bool showAllRecords)
        {
            ObservableCollection<User> users = null;

            if (EntityFrameWork)
            {
                users = new ObservableCollection<User>(_repository.GetUsers(showAllRecords));
            }
            else
            {
                if (CustomConnectionFactory.ServerName == "Cloud")
                {
                    users = MySQLUserRepository.GetUsers(showAllRecords);
                }
                else
                {
                    users =  MsSQLUserRepository.GetUsers(showAllRecords);
                }
            }

            // Copies each Password into ConfirmPassword, so every loaded user starts with the two
            // fields equal.
            foreach (var item in users)
            {
                item.ConfirmPassword = item.Password;
            }

            return users;
        }

        /// <summary>
        /// Returns the chosen repository's answer directly, with no error handling, so exceptions
        /// reach the caller.
        /// </summary>
        public bool CheckForDuplicates(User u)
        {
            if (EntityFrameWork)
            {
                return _repository.DuplicatesExist(u);
            }
            else
            {
                if (CustomConnectionFactory.ServerName == "Cloud")
                {
                    return MySQLUserRepository.DuplicatesExist(u);
                }
                else
                {
                    return MsSQLUserRepository.DuplicatesExist(u);
                }
            }

            
        }

        public int Save(User user)
        {
            int i = 0;

            try
            {
                if (EntityFrameWork)
                {
                    i =_repository.Save(user);
                }
                else
                {
                    if (CustomConnectionFactory.ServerName == "Cloud")
                    {
                        i =  MySQLUserRepository.Save(user);
                    }
                    else
                    {
                        i = MsSQLUserRepository.Save(user);
                    }
                }
                
                // Runs only when the save did not throw, which keeps ConfirmPassword in step with
                // the Password just stored.
                user.ConfirmPassword = user.Password;
            }
            catch (Exception ex)
            {

                // The exception is swallowed after the email is sent, so the caller sees 0 and no
                // exception.
                ErrorEmail.SendError(ex);
            }

            return i;

        }

        /// <summary>
        /// Uses the same store choice as Save; i holds the repository's result, or stays 0 if the
        /// call threw.
        /// </summary>
        public int Delete(User user)
        {
            int i = 0;

            try
            {
                if (EntityFrameWork)
                {
                    i = _repository.Delete(user);
                }
                else
                {
                    if (CustomConnectionFactory.ServerName == "Cloud")
                    {
                        i = MySQLUserRepository.Delete(user);
                    }
                    else
                    {
                        i = MsSQLUserRepository.Delete(user);
                    }
                }
            }
            catch (Exception ex)
            {

                ErrorEmail.SendError(ex);
            }

            return i;

        }

    }
}
