/*
 * Builds the email content handler chain by linking ContentOnlyEmailContent, ForgotPasswordContent
 * and NewUserEmailContent in that order. Each handler is given the same MessageService and
 * SendGridConfig.
 */
using LANBERO.Subscriber.Individual.API.Handlers.EmailContentHandlers;
using LANBERO.Subscriber.Individual.API.Handlers.EmailContentHandlers.Interfaces;
using LANBERO.Subscriber.Individual.API.Providers.Services.Interfaces;
using Messaging.Services;
using Messaging.Services.Models;
using System;

namespace LANBERO.Subscriber.Individual.API.Providers.Services
{
    public class EmailContentServiceProvider : IEmailContentServiceProvider
    {
        private readonly MessageService messageService;
        private readonly SendGridConfig sendGridConfig;

        public EmailContentServiceProvider(MessageService messageService,
                                           SendGridConfig sendGridConfig)
        {
            // A null dependency throws ArgumentNullException here, before any handler can be
            // created from it.
            this.messageService = messageService ?? throw new ArgumentNullException(nameof(messageService));
            this.sendGridConfig = sendGridConfig ?? throw new ArgumentNullException(nameof(sendGridConfig));
        }
        /// <summary>
        /// New handler objects are created on every call. The two injected dependencies are the
        /// only state passed to them from here, and all three share them.
        /// </summary>
        public IEmailContentHandler GetEmailContentHandler() => new ContentOnlyEmailContent(messageService, sendGridConfig)
            .SetNext(new ForgotPasswordContent(messageService, sendGridConfig))
            .SetNext(new NewUserEmailContent(messageService, sendGridConfig));
    }
}
