/*
 * Saves two error codes through ErrorCodeService, one active and one already deleted.
 * GetErrorCodes(false) must list only the active one and GetErrorCodes(true) both. Editing and
 * then deleting the active one must update the same row.
 */
using System.Linq;
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Business.Services;
using Xunit;

namespace SolviNia.Tests
{
    public class ErrorCodeServiceTests
    {
        [Fact]
        public void SaveStoresNewAndChangedCodesAndActiveListLeavesOutDeleted()
        {
            Store.Clear("ErrorCodes");
            var service = new ErrorCodeService(true);
            // The backslash and apostrophe must come back from the database unchanged.
            var seal = new ErrorCode { ErrorNumber = 101, ErrorCodeDescription = @"Tanker's seal broken \ missing" };

            int id = service.Save(seal);
            service.Save(new ErrorCode { ErrorNumber = 102, ErrorCodeDescription = "Retired", IsDeleted = true });

            Assert.True(id > 0);
            ErrorCode stored = Assert.Single(service.GetErrorCodes(false));
            Assert.Equal(id, stored.ErrorCodeID);
            Assert.Equal(101, stored.ErrorNumber);
            Assert.Equal(@"Tanker's seal broken \ missing", stored.ErrorCodeDescription);
            Assert.Equal(2, service.GetErrorCodes(true).Count);

            stored.BeginEdit();
            stored.ErrorCodeDescription = "Seal broken";
            stored.IsDeleted = true;
            // Saving a stored code returns its existing ID, and both the new description and the
            // deleted flag must reach that row.
            Assert.Equal(id, service.Save(stored));

            Assert.Empty(service.GetErrorCodes(false));
            ErrorCode changed = service.GetErrorCodes(true).Single(e => e.ErrorCodeID == id);
            Assert.Equal("Seal broken", changed.ErrorCodeDescription);
            Assert.True(changed.IsDeleted);
        }
    }
}
