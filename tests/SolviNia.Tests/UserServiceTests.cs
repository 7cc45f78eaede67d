/*
 * Tests for UserService covering the duplicate email check, saving, updating, listing with and
 * without deleted users, and deleting. Each test starts from an emptied Users table. NewUser
 * builds a complete user whose last name and hint contain apostrophes, so the tests also check
 * that those values read back unchanged.
 */
using System.Linq;
using LanviTia.Generic.Business.Model;
using LanviTia.SolviNia.Business.Services;
using Xunit;

namespace SolviNia.Tests
{
    public class UserServiceTests
    {
        private static User NewUser(string email, bool deleted = false)
        {
            // The password is encrypted by PasswordHelper before saving, and the tests compare
            // that encrypted text.
            return new User { FirstName = "Aoife", LastName = "O'Shea", Email = email, Password = new PasswordHelper("pa55word").EncryptedPassword, PasswordHint = "dog's name", IsDeleted = deleted };
        }

        [Fact]
        public void AddingAUserChecksTheEmailSavesListsAndDeletesIt()
        {
            Store.Clear("Users");
            var service = new UserService(true);
            User user = NewUser("aoife@haulage.test");

            Assert.False(service.CheckForDuplicates(user));
            int id = service.Save(user);

            Assert.True(id > 0);
            // A different user object with the same email counts as a duplicate.
            Assert.True(service.CheckForDuplicates(NewUser("aoife@haulage.test")));
            User stored = Assert.Single(service.GetUsers(false));
            Assert.Equal(id, stored.UserID);
            Assert.Equal("O'Shea", stored.LastName);
            Assert.Equal("dog's name", stored.PasswordHint);
            Assert.Equal(user.Password, stored.Password);
            // ConfirmPassword reads back equal to the stored password.
            Assert.Equal(stored.Password, stored.ConfirmPassword);

            stored.BeginEdit();
            stored.FirstName = "Aoibhe";
            // An edited stored user keeps its email yet is not its own duplicate.
            Assert.False(service.CheckForDuplicates(stored));
            service.Save(stored);
            Assert.Equal("Aoibhe", Assert.Single(service.GetUsers(false)).FirstName);

            // Delete returns the id and removes the row even from GetUsers(true), so the email is
            // free again.
            Assert.Equal(id, service.Delete(stored));
            Assert.Empty(service.GetUsers(true));
            Assert.False(service.CheckForDuplicates(NewUser("aoife@haulage.test")));
        }

        [Fact]
        public void SoftDeletedUsersAreListedOnlyWhenAllAreAskedForAndStillHoldTheirEmail()
        {
            Store.Clear("Users");
            var service = new UserService(true);
            service.Save(NewUser("kept@haulage.test"));
            service.Save(NewUser("left@haulage.test", true));

            Assert.Equal("kept@haulage.test", Assert.Single(service.GetUsers(false)).Email);
            Assert.Equal(new[] { "kept@haulage.test", "left@haulage.test" }, service.GetUsers(true).Select(u => u.Email).OrderBy(e => e));
            // A soft-deleted user still blocks reuse of its email.
            Assert.True(service.CheckForDuplicates(NewUser("left@haulage.test")));
        }
    }
}
