using System;
using System.Data.Entity.Migrations.Infrastructure;
using System.IO;
using System.IO.Compression;
using System.Xml.Linq;
using Xunit;

namespace SolviNia.Tests
{
    public class MigrationTests
    {
        /// <summary>
        /// Entity Framework reads each migration's Target, the model snapshot (gzip'd EDMX in
        /// Base64), from the resources embedded under the migration's full name.
        /// </summary>
        [Theory]
        [InlineData(typeof(LanviTia.SolviNia.Data.Migrations.InitialCreate))]
        [InlineData(typeof(LanviTia.SolviNia.Data.Migrations.ReloadUpdate))]
        [InlineData(typeof(LanviTia.SolviNia.Data.MigrationsMySQL.InitialCreate))]
        [InlineData(typeof(LanviTia.SolviNia.Data.MigrationsMySQL.DeleteHistoryDays))]
        [InlineData(typeof(LanviTia.SolviNia.Data.MigrationsMySQL.ReloadUpdate))]
        public void TargetHoldsTheModelSnapshot(Type migration)
        {
            string target = ((IMigrationMetadata)Activator.CreateInstance(migration)).Target;

            using (var model = new GZipStream(new MemoryStream(Convert.FromBase64String(target)), CompressionMode.Decompress))
            {
                Assert.Equal("Edmx", XDocument.Load(model).Root.Name.LocalName);
            }
        }
    }
}
