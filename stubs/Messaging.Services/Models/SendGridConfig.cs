// Stand-in for the Messaging.Services library (not served by any registry): mail settings, with the outbox folder mail is written to.
namespace Messaging.Services.Models;

public class SendGridConfig
{
    public string ApiKey { get; set; }

    public string SenderEmail { get; set; }

    public string SenderName { get; set; }

    public string DefaultRecipient { get; set; }

    public string OutboxFolder { get; set; }
}
