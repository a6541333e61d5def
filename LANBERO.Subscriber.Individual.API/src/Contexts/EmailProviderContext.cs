/*
 * Describes one email request handed to a content handler: recipient name and address, subject, a
 * content context subclass with the template data, and a content type tag that travels with it.
 */
using Messaging.Services.Contexts;

namespace LANBERO.Subscriber.Individual.API.Contexts
{
    public class EmailProviderContext
    {
        public string FullName { get; set; }
        public string Email { get; set; }
        public string Subject { get; set; }
        public GenerateEmailContext EmailContentContext { get; set; }
        public EmailContentType EmailContentType { get; set; }
        public EmailMessageContext EmailMessageContext { get; set; }
    }

    public enum EmailContentType
    {
        /// <summary>
        /// None is zero, so an unset value defaults to it.
        /// </summary>
        None=0,
        ForgotPassword,
        ResetPassword,
        NewClientAccount,
        NewUserAccount,
        AccountActivated,
        ContentOnlyEmail
    }
}
