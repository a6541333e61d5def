/*
 * Abstract base for a chain of email handlers: each subclass implements Execute and can call
 * ProceedToNextHandler to pass the same EmailProviderContext to the next handler. SetNext builds
 * the chain, and GetEmailContext must run before SendEmail to get its input. GetEmailContext fills
 * the body placeholders and pairs it with the injected MessageService and SendGrid config, and
 * SendEmail maps that onto an EmailMessageContext. GenerateSection is a static helper that wraps
 * paragraphs in shared HTML layout markup.
 */
using Messaging.Services;
using Messaging.Services.Contexts;
using System;
using System.Text;
using System.Threading.Tasks;
using LANBERO.Subscriber.Extensions;
using LANBERO.Subscriber.Individual.API.Handlers.EmailContentHandlers.Interfaces;
using Utilities.Extensions;

namespace LANBERO.Subscriber.Individual.API.Handlers.EmailContentHandlers
{
    public abstract class EmailContentHandler : IEmailContentHandler
    {
        /// <summary>
        /// Null marks the end of the chain.
        /// </summary>
        protected IEmailContentHandler nextHandler;
        private readonly MessageService messageService;
        private readonly Messaging.Services.Models.SendGridConfig sendGridConfig;

        protected EmailContentHandler(MessageService messageService, Messaging.Services.Models.SendGridConfig sendGridConfig)
        {
            this.messageService = messageService ?? throw new ArgumentNullException(nameof(messageService));
            this.sendGridConfig = sendGridConfig ?? throw new ArgumentNullException(nameof(sendGridConfig));
        }

        public abstract Task Execute(API.Contexts.EmailProviderContext context);

        /// <summary>
        /// Appends to the tail by recursing down the chain and returns this handler, not the new
        /// one, so a.SetNext(b).SetNext(c) gives a→b→c: the second call reaches a, which forwards
        /// to b.
        /// </summary>
        public IEmailContentHandler SetNext(IEmailContentHandler next)
        {
            if (nextHandler != null)
            {
                nextHandler.SetNext(next);
            }
            else
            {
                nextHandler = next;
            }
            return this;
        }

        /// <summary>
        /// When no next handler is set, the chain stops here without error.
        /// </summary>
        protected async Task ProceedToNextHandler(API.Contexts.EmailProviderContext context)
        {
            if (nextHandler != null)
                await nextHandler.Execute(context);
        }

        /// <summary>
        /// Null text fields become empty strings. Sending goes through the service carried on
        /// emailContext, not this handler's field directly.
        /// </summary>
        protected async Task SendEmail(API.Contexts.EmailContext emailContext)
        {
            var messageContext = new EmailMessageContext
            {
                Recipient = emailContext.Recipient ?? "",
                Subject = emailContext.Subject ?? "",
                EmailBody = emailContext.EmailBody ?? "",
                SenderEmail = emailContext.SendGrid.SenderEmail ?? "",
                RecipientName = emailContext.RecipientName ?? "",
                SenderName = emailContext.SendGrid.SenderName ?? "",
                ApiKey = emailContext.SendGrid.ApiKey ?? ""
            };
            await emailContext.MessageService.SendMessage(messageContext);
        }

        /// <summary>
        /// Side effect: a non-blank DefaultRecipient config value overwrites context.Email. Because
        /// the context is shared, later handlers in the chain also see the replaced address.
        /// </summary>
        protected API.Contexts.EmailContext GetEmailContext(API.Contexts.EmailProviderContext context, string emailBody)
        {
            var keyValue = new
            {
                FullName = context.FullName ?? ""
            };
            // If there is no session context, the null-conditional yields null and the original
            // recipient is kept.
            var emailToDefault = UserSession.IdentityUserSession.Context?.GetConfigValue("SendGridConfig:DefaultRecipient");
            if (!string.IsNullOrWhiteSpace(emailToDefault))
            {
                context.Email = emailToDefault;
            }

            // Only the FullName placeholder is filled here, with a null name filled as an empty
            // string.
            emailBody = EmailHTMLHelper.EmailHtmlParser.BuildEmailBodyPlaceHolder(emailBody, keyValue.ToKeyValue());
            var emailContext = new API.Contexts.EmailContext()
            {
                MessageService = messageService,
                SendGrid = sendGridConfig,
                Recipient = context.Email,
                Subject = context.Subject ?? "",
                RecipientName = context.FullName,
                EmailBody = emailBody,
            };
            return emailContext;
        }


        /// <summary>
        /// Returns an empty string for null or zero arguments. Each paragraph, null as empty, is
        /// put into a styled p element. The results are joined with line breaks and placed in the
        /// table cell's #CONTENT# slot. For example, ("a", "b") gives one table holding two p
        /// elements.
        /// </summary>
        public static string GenerateSection(params string[] paragraphs)
        {
            if (paragraphs == null || paragraphs.Length == 0)
                return string.Empty;
            string layoutSection = "<table role=\"presentation\" class=\"m_-921430514135053725content\" style=\"width:100%;text-align:left;border-collapse:collapse!important\">\n" +
                "    <tbody>\n" +
                "        <tr>\n" +
                "            <td id=\"m_-921430514135053725reasonForContact\" style=\"padding:0\">\n" +
                "                #CONTENT#\n" +
                "            </td>\n" +
                "        </tr>\n" +
                "    </tbody>\n" +
                "</table>";

            string paragraphHtml = "<p style=\"padding:0;margin:16px 0 0;line-height:22px;font-family:Gill Sans,Gill Sans MT,Arial,sans-serif;font-size:16px;color:#141414;font-weight:300!important\">\n" +
                "    #CONTENT#\n" +
                "</p>";
            var content = new StringBuilder();
            foreach (var paragraph in paragraphs)
            {
                content.AppendLine(EmailHTMLHelper.EmailHtmlParser.BuildEmailBodyPlaceHolder(paragraphHtml, new
                {
                    CONTENT = paragraph ?? ""
                }.ToKeyValue()));
            }
            return EmailHTMLHelper.EmailHtmlParser.BuildEmailBodyPlaceHolder(layoutSection, new
            {
                CONTENT = content.ToString() ?? ""
            }.ToKeyValue());

        }
    }

}
