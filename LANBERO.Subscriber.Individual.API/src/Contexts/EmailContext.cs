/*
 * Groups a message service and SendGrid settings with one email's rendered body, recipient
 * address, recipient name and subject in a single object.
 */
using Messaging.Services;
using Messaging.Services.Models;

namespace LANBERO.Subscriber.Individual.API.Contexts
{
    public class EmailContext
    {
        public MessageService MessageService { get; set; }
        public SendGridConfig SendGrid { get; set; }
        public string EmailBody { get; set; }
        public string RecipientName { get; set; }
        public string Subject { get; set; }
        public string Recipient { get; set; }
    }
}
