/*
 * Builds and sends the password reset email as one link of a chain of handlers. A context of
 * another email type, or one whose content is not a ForgotPasswordContext, goes to the next
 * handler unchanged.
 */
using LANBERO.Subscriber.Individual.API.Contexts;
using Messaging.Services;
using Messaging.Services.Models;

namespace LANBERO.Subscriber.Individual.API.Handlers.EmailContentHandlers
{
    /// <summary>
    /// Sends the password reset code; any other email type goes to the next handler.
    /// </summary>
    public class ForgotPasswordContent : EmailContentHandler
    {
        public ForgotPasswordContent(MessageService messageService, SendGridConfig sendGridConfig) : base(messageService, sendGridConfig) { }

        public override async Task Execute(EmailProviderContext context)
        {
            if (context.EmailContentType != EmailContentType.ForgotPassword || context.EmailContentContext is not ForgotPasswordContext forgotPassword)
            {
                await ProceedToNextHandler(context);
                return;
            }

            // The body comes out in this order: the heading "Reset your password.", the greeting,
            // the code shown in bold, then the warning line if ShowWarning is set.
            await SendEmail(GetEmailContext(context, EmailBody.Build("Reset your password.",
                GenerateSection("Use this code to reset your password:", $"<strong>{forgotPassword.ResetCode}</strong>"),
                forgotPassword.ShowWarning)));
        }
    }
}
