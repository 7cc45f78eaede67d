/*
 * Inserts an OrgReloadInfo row through the static MySQL repository. The insert happens only when
 * SolviNiaContextBase.EntityFrameWork is off and CustomConnectionFactory.ServerName is "Cloud". On
 * every other path Insert returns 0 without writing anything.
 */
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Data.DataAccess;
using LanviTia.SolviNia.Data.DataAccess.SqlServer.Repositories;
using LanviTia.SolviNia.Data.DataAccess.MySQL.Repositories;
using LanviTia.SolviNia.Data.DataAccess.MsSQL.Repositories;
using LanviTia.Generic.Data.DataAccess;
using System;
using LanviTia.Generic.Business.Services;


namespace LanviTia.SolviNia.Business.Services
{
    public class OrgReloadInfoService : SolviNiaContextBase
    {

        /// <summary>
        /// Returns the MySQL repository's result, or 0 on the other paths or after an exception.
        /// </summary>
        public int Insert(OrgReloadInfo o)
        {
            int response = 0;

            try
            {
                if (SolviNiaContextBase.EntityFrameWork)
                {
                }
                else
                {
                    if (CustomConnectionFactory.ServerName == "Cloud")
                    {
                        response = MySQLOrgReloadInfoRepository.Insert(o);
                    }
                    else
                    {
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is mailed and swallowed rather than rethrown.
                ErrorEmail.SendError(ex);
            }
            return response;
        }


    }
}
