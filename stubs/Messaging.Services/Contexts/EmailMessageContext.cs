// Stand-in for the Messaging.Services library (not served by any registry): one mail to send.
namespace Messaging.Services.Contexts;

public class EmailMessageContext
{
    public string Recipient { get; set; }

    public string Subject { get; set; }

    public string EmailBody { get; set; }

    public string SenderEmail { get; set; }

    public string RecipientName { get; set; }

    public string SenderName { get; set; }

    public string ApiKey { get; set; }
}
