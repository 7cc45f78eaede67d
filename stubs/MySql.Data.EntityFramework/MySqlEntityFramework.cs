// Stand-in for MySql.Data.EntityFramework (the EF6 provider for MySQL), which no registry here
// serves. It holds only the six types SolviNiaContext and ConfigurationMySQL name, so that the
// code compiles and the context can be created; it is not an EF6 provider, so Entity Framework
// mode on MySQL does not run with it (the raw MySQL repositories do).
using System;
using System.Data.Common;
using System.Data.Entity.Infrastructure.DependencyResolution;
using System.Data.Entity.Migrations.Design;
using System.Data.Entity.Migrations.History;
using System.Data.Entity.Migrations.Sql;
using System.Data.Entity.Migrations.Model;
using System.Collections.Generic;
using System.Data.Entity.Infrastructure;

namespace MySql.Data.EntityFramework
{
    public static class MySqlProviderInvariantName
    {
        public const string ProviderName = "MySql.Data.MySqlClient";
    }

    /// <summary>Runs each operation once, without retries.</summary>
    public class MySqlExecutionStrategy : IDbExecutionStrategy
    {
        public bool RetriesOnFailure { get { return false; } }

        public void Execute(Action operation) { operation(); }

        public TResult Execute<TResult>(Func<TResult> operation) { return operation(); }

        public System.Threading.Tasks.Task ExecuteAsync(Func<System.Threading.Tasks.Task> operation, System.Threading.CancellationToken cancellationToken) { return operation(); }

        public System.Threading.Tasks.Task<TResult> ExecuteAsync<TResult>(Func<System.Threading.Tasks.Task<TResult>> operation, System.Threading.CancellationToken cancellationToken) { return operation(); }
    }

    /// <summary>Resolves nothing, so Entity Framework falls back to its own defaults.</summary>
    public class MySqlDependencyResolver : IDbDependencyResolver
    {
        public object GetService(Type type, object key) { return null; }

        public IEnumerable<object> GetServices(Type type, object key) { return new object[0]; }
    }

    public class MySqlMigrationSqlGenerator : MigrationSqlGenerator
    {
        public override IEnumerable<MigrationStatement> Generate(IEnumerable<MigrationOperation> migrationOperations, string providerManifestToken)
        {
            throw new NotSupportedException("The MySQL migration generator is not available in this build.");
        }
    }

    public class MySqlHistoryContext : HistoryContext
    {
        public MySqlHistoryContext(DbConnection existingConnection, string defaultSchema)
            : base(existingConnection, defaultSchema)
        {
        }
    }

    public class MySqlMigrationCodeGenerator : CSharpMigrationCodeGenerator
    {
    }
}
