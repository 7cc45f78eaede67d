/*
 * Covers CustomerService numbering, duplicate checks and soft deletion on the Customers table,
 * which each test empties first. GetNextNumber and CheckForDuplicates also take deleted customers
 * into account, while GetCustomers(false) leaves them out.
 */
using LanviTia.SolviNia.Business.Model;
using LanviTia.SolviNia.Business.Services;
using Xunit;

namespace SolviNia.Tests
{
    public class CustomerServiceTests
    {
        [Fact]
        public void AddingACustomerTakesTheNextNumberChecksItAndSavesIt()
        {
            Store.Clear("Customers");
            var service = new CustomerService(true);
            // An empty table gives 0 as the next number; once number 41 is saved it gives 42, the
            // highest number plus one.
            Assert.Equal(0, service.GetNextNumber());

            var customer = new Customer { CustNumber = 41, CustName = "Kerry's Creamery" };
            Assert.False(service.CheckForDuplicates(customer));
            int id = service.Save(customer);

            Assert.True(id > 0);
            Assert.Equal(42, service.GetNextNumber());
            Customer stored = Assert.Single(service.GetCustomers(false));
            Assert.Equal(id, stored.CustomerID);
            Assert.Equal(41, stored.CustNumber);
            Assert.Equal("Kerry's Creamery", stored.CustName);

            stored.BeginEdit();
            stored.CustIsDeleted = true;
            // Saving a customer that already exists returns its own ID; the change is made between
            // BeginEdit and Save.
            Assert.Equal(id, service.Save(stored));
            Assert.Empty(service.GetCustomers(false));
            Assert.Single(service.GetCustomers(true));
        }

        [Fact]
        public void NumberingAndDuplicatesCountDeletedCustomersButNotTheCustomerItself()
        {
            Store.Clear("Customers");
            var service = new CustomerService(true);
            var old = new Customer { CustNumber = 50, CustName = "Old", CustIsDeleted = true };
            service.Save(old);
            service.Save(new Customer { CustNumber = 45, CustName = "New" });

            // Numbers 50 (deleted) and 45 are stored, so the next number is 50 + 1 = 51.
            Assert.Equal(51, service.GetNextNumber());
            // Number 50 clashes even though its customer is deleted. Number 51 with a name already
            // in use does not clash, and old is not a duplicate of itself.
            Assert.True(service.CheckForDuplicates(new Customer { CustNumber = 50, CustName = "Other" }));
            Assert.False(service.CheckForDuplicates(new Customer { CustNumber = 51, CustName = "Old" }));
            Assert.False(service.CheckForDuplicates(old));
        }
    }
}
