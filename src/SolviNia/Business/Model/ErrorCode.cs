/*
 * An error code record pairing a number with its description, edited through ModelBase.
 */
using LanviTia.Generic.Business.Model;

namespace LanviTia.SolviNia.Business.Model
{
    public class ErrorCode : ModelBase
    {
        private int errorCodeID;
        private int errorNumber;
        private string errorCodeDescription;
        private bool isDeleted;

        public int ErrorCodeID { get { return errorCodeID; } set { SetProperty(ref errorCodeID, value); } }

        public int ErrorNumber { get { return errorNumber; } set { SetProperty(ref errorNumber, value); } }

        public string ErrorCodeDescription { get { return errorCodeDescription; } set { SetProperty(ref errorCodeDescription, value); } }

        /// <summary>
        /// Named IsDeleted, so ModelBase.DeletedChanged reports when this flag has changed since
        /// BeginEdit.
        /// </summary>
        public bool IsDeleted { get { return isDeleted; } set { SetProperty(ref isDeleted, value); } }
    }
}
