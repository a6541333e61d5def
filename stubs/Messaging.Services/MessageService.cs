// Stand-in for the Messaging.Services library (not served by any registry): writes each mail as a file into the outbox folder.
using Messaging.Services.Contexts;
using Messaging.Services.Models;

namespace Messaging.Services;

public class MessageService
{
    private readonly SendGridConfig config;

    public MessageService(SendGridConfig config)
    {
        this.config = config;
    }

    public async Task SendMessage(EmailMessageContext ctx)
    {
        Directory.CreateDirectory(config.OutboxFolder);
        var name = $"{DateTime.UtcNow:yyyyMMddHHmmssfff}-{Guid.NewGuid():N}.txt";
        var content = $"To: {ctx.Recipient}\nSubject: {ctx.Subject}\n\n{ctx.EmailBody}";
        await File.WriteAllTextAsync(Path.Combine(config.OutboxFolder, name), content);
    }
}
