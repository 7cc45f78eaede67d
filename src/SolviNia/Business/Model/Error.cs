/*
 * One error found for a tour request, carrying its number, text and grade, with every setter
 * routed through SetProperty.
 */
using LanviTia.Generic.Business.Model;

namespace LanviTia.SolviNia.Business.Model
{
    public class Error : ModelBase
    {
        private int errorID;
        private int errorNumber;
        private string errorDescription;
        private ErrorTypes errorType;
        private int tourRequestID;

        public int ErrorID { get { return errorID; } set { SetProperty(ref errorID, value); } }

        public int ErrorNumber { get { return errorNumber; } set { SetProperty(ref errorNumber, value); } }

        /// <summary>
        /// A plain string that shares its name with the ErrorDescription enum, holding the text as
        /// given.
        /// </summary>
        public string ErrorDescription { get { return errorDescription; } set { SetProperty(ref errorDescription, value); } }

        /// <summary>
        /// When unset it is ErrorTypes.Error, the enum's zero value.
        /// </summary>
        public ErrorTypes ErrorType { get { return errorType; } set { SetProperty(ref errorType, value); } }

        public int TourRequestID { get { return tourRequestID; } set { SetProperty(ref tourRequestID, value); } }
    }
}
