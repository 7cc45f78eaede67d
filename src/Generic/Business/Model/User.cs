/*
 * A user record whose setters all go through ModelBase.SetProperty, so each real change marks
 * HasChanges and notifies bindings. Its soft-delete flag is named IsDeleted, the name
 * ModelBase.DeletedChanged looks for, and ConfirmPassword is the only property it validates.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace LanviTia.Generic.Business.Model
{
    public class User : ModelBase
    {
        private int userID;
        private string firstName;
        private string lastName;
        private string email;
        private string password;
        private string confirmPassword;
        private string passwordHint;
        private bool isDeleted;

        public int UserID { get { return userID; } set { SetProperty(ref userID, value); } }

        public string FirstName { get { return firstName; } set { SetProperty(ref firstName, value); } }

        public string LastName { get { return lastName; } set { SetProperty(ref lastName, value); } }

        public string Email { get { return email; } set { SetProperty(ref email, value); } }

        /// <summary>Stored encrypted (PasswordHelper).</summary>
        public string Password { get { return password; } set { SetProperty(ref password, value); } }

        /// <summary>
        /// NotMapped keeps it out of the database, yet it is a readable, writable string, so
        /// BeginEdit still snapshots it and CancelEdit restores it.
        /// </summary>
        [NotMapped]
        public string ConfirmPassword { get { return confirmPassword; } set { SetProperty(ref confirmPassword, value); } }

        public string PasswordHint { get { return passwordHint; } set { SetProperty(ref passwordHint, value); } }

        public bool IsDeleted { get { return isDeleted; } set { SetProperty(ref isDeleted, value); } }

        /// <summary>
        /// Set by UserEdit only while it pushes the confirm box, so the two passwords are compared
        /// on that explicit check alone.
        /// </summary>
        [NotMapped]
        public bool ValidateConfirm { get; set; }

        protected override string ValidateProperty(string propertyName)
        {
            // A plain string compare: with ValidateConfirm true, Password "abc" and
            // ConfirmPassword "abd" give the message, and null and empty count as different. With
            // ValidateConfirm false any pair passes.
            if (propertyName == "ConfirmPassword" && ValidateConfirm && ConfirmPassword != Password)
            {
                return "Passwords do not match.";
            }
            return null;
        }
    }
}
