/*
 * Checks that CompanyService keeps one company record: each test empties the Company table, saves
 * a company and reads it back through GetCompany, which takes no key. The first test saves the
 * same record twice, once as an insert and then as an update, and expects the ID to stay the same.
 * The second saves a company whose import folder was never set.
 */
using LanviTia.Generic.Business.Model;
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Business.Services;
using Xunit;

namespace SolviNia.Tests
{
    public class CompanyServiceTests
    {
        [Fact]
        public void SaveStoresNewCompanyThenUpdatesIt()
        {
            Store.Clear("Company");
            var company = new Company
            {
                Name = "O'Brien Haulage", Email = "office@haulage.test", ImportFileLocate = @"C:\Import\", SMTPAddress = "127.0.0.1",
                SMTPUsername = "reports@haulage.test", SMTPPassword = new PasswordHelper("smtp secret").EncryptedPassword, SMTPPort = 2525,
                SMTPSsl = false, EmailDisclaimer = "", MilkHaulier = 12, WebAddress = "http://127.0.0.1/", WebUsername = "web",
                WebPassword = new PasswordHelper("web secret").EncryptedPassword, IncludeWorkEmail = true, WorkEmail = "work@haulage.test",
                ReloadUpdateAddress = "", ReloadUpdateUsername = "", ReloadUpdatePassword = ""
            };
            var service = new CompanyService(true);

            // Save returns 1 here for the insert, and again for the update below, while the other
            // services' Save returns the row ID.
            Assert.Equal(1, service.Save(company));

            // The insert writes the new key back into the object passed in, and the comparisons
            // and the update below rely on that.
            Assert.True(company.CompanyID > 0);
            Company stored = service.GetCompany();
            Assert.Equal(company.CompanyID, stored.CompanyID);
            Assert.Equal("O'Brien Haulage", stored.Name);
            Assert.Equal(@"C:\Import\", stored.ImportFileLocate);
            Assert.Equal(2525, stored.SMTPPort);
            Assert.Equal(12, stored.MilkHaulier);
            Assert.True(stored.IncludeWorkEmail);
            // The password is encrypted with PasswordHelper before it is saved, so the stored
            // value must differ from the plain text and still decrypt back to it.
            Assert.NotEqual("smtp secret", stored.SMTPPassword);
            Assert.Equal("smtp secret", new PasswordHelper { EncryptedPassword = stored.SMTPPassword }.DecryptWithByteArray());

            stored.Name = "Renamed Haulage";
            stored.SMTPSsl = true;
            // stored carries the CompanyID it was read with, so this Save must change that row and
            // not add a second one.
            Assert.Equal(1, service.Save(stored));

            Company updated = service.GetCompany();
            Assert.Equal(company.CompanyID, updated.CompanyID);
            Assert.Equal("Renamed Haulage", updated.Name);
            Assert.True(updated.SMTPSsl);
        }

        [Fact]
        public void SaveStoresFirstCompanyWithoutImportLocation()
        {
            // As the Company page's Add_Helper makes it: no screen sets ImportFileLocate.
            Store.Clear("Company");
            var company = new Company
            {
                Name = "First Haulage", Email = "office@haulage.test", SMTPAddress = "127.0.0.1", SMTPUsername = "reports@haulage.test",
                SMTPPassword = new PasswordHelper("smtp secret").EncryptedPassword, SMTPPort = 2525, EmailDisclaimer = "", WebAddress = "",
                WebUsername = "", WebPassword = "", WorkEmail = "", ReloadUpdateAddress = "", ReloadUpdateUsername = "", ReloadUpdatePassword = ""
            };
            var service = new CompanyService(true);

            Assert.Equal(1, service.Save(company));

            Company stored = service.GetCompany();
            Assert.Equal("First Haulage", stored.Name);
            // The property that was never set must read back as an empty string, not null.
            Assert.Equal("", stored.ImportFileLocate);
        }
    }
}
