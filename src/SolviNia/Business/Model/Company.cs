/*
 * Holds the company's own details together with its SMTP, haulier web-service and reload-update
 * connections, each with an address, user name, password and verified flag. Every setter goes
 * through SetProperty, so any edit marks HasChanges and notifies bindings. All fields are strings
 * or value types, so BeginEdit snapshots each of them. It has no IsDeleted, so DeletedChanged is
 * always false for it.
 */
using LanviTia.Generic.Business.Model;
using System.ComponentModel.DataAnnotations.Schema;

namespace LanviTia.SolviNia.Business.Model
{
    /// <summary>
    /// The one company record: its own details, the haulier web-service and SMTP settings.
    /// </summary>
    [Table("Company")]
    public class Company : ModelBase
    {
        private int companyID;
        private string name;
        private string email;
        /// <summary>
        /// Starts as an empty string rather than null, and because the initializer bypasses
        /// SetProperty a new record does not begin with HasChanges set.
        /// </summary>
        private string importFileLocate = string.Empty;
        private string sMTPAddress;
        private string sMTPUsername;
        private string sMTPPassword;
        /// <summary>
        /// An int that defaults to 0 until a port is set.
        /// </summary>
        private int sMTPPort;
        private bool sMTPSsl;
        private string emailDisclaimer;
        private short milkHaulier;
        private string webAddress;
        private string webUsername;
        private string webPassword;
        private bool webAddressVerified;
        private bool emailVerified;
        private bool includeWorkEmail;
        private string workEmail;
        private string reloadUpdateAddress;
        private string reloadUpdateUsername;
        private string reloadUpdatePassword;
        private bool reloadUpdateAddressVerified;

        public int CompanyID { get { return companyID; } set { SetProperty(ref companyID, value); } }

        public string Name { get { return name; } set { SetProperty(ref name, value); } }

        public string Email { get { return email; } set { SetProperty(ref email, value); } }

        public string ImportFileLocate { get { return importFileLocate; } set { SetProperty(ref importFileLocate, value); } }

        public string SMTPAddress { get { return sMTPAddress; } set { SetProperty(ref sMTPAddress, value); } }

        public string SMTPUsername { get { return sMTPUsername; } set { SetProperty(ref sMTPUsername, value); } }

        /// <summary>
        /// Stored as given, since the class does no encryption itself, and a changed value marks
        /// the record changed like any other field.
        /// </summary>
        public string SMTPPassword { get { return sMTPPassword; } set { SetProperty(ref sMTPPassword, value); } }

        public int SMTPPort { get { return sMTPPort; } set { SetProperty(ref sMTPPort, value); } }

        public bool SMTPSsl { get { return sMTPSsl; } set { SetProperty(ref sMTPSsl, value); } }

        public string EmailDisclaimer { get { return emailDisclaimer; } set { SetProperty(ref emailDisclaimer, value); } }

        /// <summary>
        /// A short, so values run from -32768 to 32767.
        /// </summary>
        public short MilkHaulier { get { return milkHaulier; } set { SetProperty(ref milkHaulier, value); } }

        public string WebAddress { get { return webAddress; } set { SetProperty(ref webAddress, value); } }

        public string WebUsername { get { return webUsername; } set { SetProperty(ref webUsername, value); } }

        public string WebPassword { get { return webPassword; } set { SetProperty(ref webPassword, value); } }

        /// <summary>
        /// Independent of WebAddress: changing the address leaves this flag as it was, since each
        /// setter touches only its own field.
        /// </summary>
        public bool WebAddressVerified { get { return webAddressVerified; } set { SetProperty(ref webAddressVerified, value); } }

        public bool EmailVerified { get { return emailVerified; } set { SetProperty(ref emailVerified, value); } }

        /// <summary>
        /// Stored apart from WorkEmail, and setting this flag neither clears nor fills WorkEmail.
        /// </summary>
        public bool IncludeWorkEmail { get { return includeWorkEmail; } set { SetProperty(ref includeWorkEmail, value); } }

        public string WorkEmail { get { return workEmail; } set { SetProperty(ref workEmail, value); } }

        public string ReloadUpdateAddress { get { return reloadUpdateAddress; } set { SetProperty(ref reloadUpdateAddress, value); } }

        public string ReloadUpdateUsername { get { return reloadUpdateUsername; } set { SetProperty(ref reloadUpdateUsername, value); } }

        public string ReloadUpdatePassword { get { return reloadUpdatePassword; } set { SetProperty(ref reloadUpdatePassword, value); } }

        public bool ReloadUpdateAddressVerified { get { return reloadUpdateAddressVerified; } set { SetProperty(ref reloadUpdateAddressVerified, value); } }
    }
}
