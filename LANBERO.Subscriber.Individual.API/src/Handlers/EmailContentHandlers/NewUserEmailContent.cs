/*
 * Builds and sends the activation email for a new account as one link of a chain of handlers. A
 * context of another email type, or one whose content is not an AccountCreatedContext, goes to the
 * next handler unchanged.
 */
using LANBERO.Subscriber.Individual.API.Contexts;
using Messaging.Services;
using Messaging.Services.Models;

namespace LANBERO.Subscriber.Individual.API.Handlers.EmailContentHandlers
{
    /// <summary>
    /// Sends the activation code of a new account; any other email type goes to the next handler.
    /// </summary>
    public class NewUserEmailContent : EmailContentHandler
    {
        public NewUserEmailContent(MessageService messageService, SendGridConfig sendGridConfig) : base(messageService, sendGridConfig) { }

        public override async Task Execute(EmailProviderContext context)
        {
            if (context.EmailContentType != EmailContentType.NewUserAccount || context.EmailContentContext is not AccountCreatedContext accountCreated)
            {
                await ProceedToNextHandler(context);
                return;
            }

            // The body comes out in this order: the heading "Welcome.", the greeting, the
            // activation code shown in bold, then the warning line if ShowWarning is set.
            await SendEmail(GetEmailContext(context, EmailBody.Build("Welcome.",
                GenerateSection("Your account has been created. Use this code to activate it:", $"<strong>{accountCreated.AuthCode}</strong>"),
                accountCreated.ShowWarning)));
        }
    }
}
