using System;
using System.Collections.Generic;
using System.Net.Mail;


using LanviTia.Generic.Business.Services;
using LanviTia.SolviNia.Business.Model;

namespace LanviTia.SolviNia.Business.ReportServices
{
    public class SendErrorHelper
    {
        /// <summary>
        /// Sends the failing file's report with one synthetic error, then the internal diagnostics
        /// only when an exception is given.
        /// </summary>
        public static void Send(Company company, Exception e, string message, string cSVFileName, string logoEmail, string processedFullFileName)
        {
            List<Error> errors = new List<Error>() 
            { 
                new Error 
                { 
                    ErrorNumber = (int)ErrorDescription.FileProcessingFailed, 
                    ErrorDescription = string.Format(message + " '{0}'.",processedFullFileName),
                    ErrorType = ErrorTypes.Error
                } 
            };
            // No depot list and depot 0 give the "unknown depot" subject, so the report goes only
            // to the company Cc addresses.
            new EmailService().SendReport(company, null, cSVFileName, 0, null, errors, logoEmail);
            if (e!=null){
                // Static and shared: SendError puts its error after this value and then clears it,
                // so it must be set right before each call.
                ErrorEmail.errorMessage = "Error processing file: " + processedFullFileName + Environment.NewLine;
                ErrorEmail.SendError(e);
            }
            
        }
    }
}
