using LANBERO.Subscriber.Individual.API.Contexts;
using Messaging.Services;
using Messaging.Services.Models;

namespace LANBERO.Subscriber.Individual.API.Handlers.EmailContentHandlers
{
    /// <summary>
    /// Sends a heading with ready-made content; any other email type goes to the next handler.
    /// </summary>
    public class ContentOnlyEmailContent : EmailContentHandler
    {
        public ContentOnlyEmailContent(MessageService messageService, SendGridConfig sendGridConfig) : base(messageService, sendGridConfig) { }

        public override async Task Execute(EmailProviderContext context)
        {
            if (context.EmailContentType != EmailContentType.ContentOnlyEmail || context.EmailContentContext is not ContentOnlyContext content)
            {
                await ProceedToNextHandler(context);
                return;
            }

            await SendEmail(GetEmailContext(context, EmailBody.Build(content.Heading, content.Content, content.ShowWarning)));
        }
    }

    /// <summary>
    /// The shared layout of every email: greeting, heading, content and the optional warning.
    /// </summary>
    internal static class EmailBody
    {
        public static string Build(string heading, string content, bool showWarning) =>
            $"<h2>{heading}</h2>" + GenerateGreeting() + content +
            (showWarning ? EmailContentHandler.GenerateSection("If you did not make this request, please contact us.") : string.Empty);

        private static string GenerateGreeting() => EmailContentHandler.GenerateSection("Hi #FullName#,");
    }
}
