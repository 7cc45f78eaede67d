namespace LanviTia.Generic.Business.Model
{
    /// <summary>
    /// The raw SQL dialect a mapper writes for: MySQL for the "Cloud" server, MsSQL for SQL Server.
    /// </summary>
    public enum DatabaseType
    {
        MsSQL,
        MySQL
    }
}
