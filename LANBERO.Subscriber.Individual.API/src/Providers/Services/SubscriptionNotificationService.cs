/*
 * Sends the signed-in user a short email for each subscription event: cancelled auto renewal,
 * changed, created, ended and restored. Every method follows the same steps. It gets a content
 * handler from the injected provider, builds a content-only email with a fixed subject, heading
 * and two-line section, and awaits the handler. The recipient is read from the ambient session
 * context, not passed in by the caller, so these methods only work where that session holds the
 * current user. The methods share no state apart from the provider, so they can be called in any
 * order.
 */
using LANBERO.Subscriber.Extensions;
using LANBERO.Subscriber.Individual.API.Contexts;
using LANBERO.Subscriber.Individual.API.Handlers.EmailContentHandlers;
using LANBERO.Subscriber.Individual.API.Providers.Services.Interfaces;
using LANBERO.Subscriber.UserSession;
using LANBERO.Subscriptions.Plans.Services.Interfaces;

namespace LANBERO.Subscriber.Individual.API.Providers.Services
{
    public class SubscriptionNotificationService : ISubscriptionNotifications
    {
        /// <summary>
        /// The provider is the only dependency. The constructor rejects null, so each method can
        /// use it without a check.
        /// </summary>
        private readonly IEmailContentServiceProvider emailContentServiceProvider;
        public SubscriptionNotificationService(IEmailContentServiceProvider emailContentServiceProvider)
        {
            this.emailContentServiceProvider = emailContentServiceProvider ?? throw new ArgumentNullException(nameof(emailContentServiceProvider));
        }

        /// <summary>
        /// Sent when auto renewal is turned off. The subscription itself stays active until it
        /// ends.
        /// </summary>
        public async Task SubscriptionCancelled()
        {
            // A handler is requested from the provider on every call and is not cached.
            var emailContentHandler = emailContentServiceProvider.GetEmailContentHandler();
            // The address is taken from the current session at call time. The handler receives the
            // context and does the sending, and any failure it raises reaches the caller through
            // the awaited task.
            await emailContentHandler.Execute(new EmailProviderContext(){
                Email = IdentityUserSession.Context.Email(),
                FullName = IdentityUserSession.Context.Email(),
                Subject = "Subscription auto renewal has been cancelled.",

                EmailContentContext = new ContentOnlyContext(){
                    ShowWarning = false,
                    Heading = "Auto Renew cancelled.",
                    Content = EmailContentHandler.GenerateSection("Your subscription will not be renewed once it ends.",
                    "If you did not cancell auto renewal on your subscription, please contact us.")
                },
                EmailContentType = EmailContentType.ContentOnlyEmail
            });
        }

        /// <summary>
        /// Sent after the subscription has been modified. The two lines given to GenerateSection
        /// become the body of the email.
        /// </summary>
        public async Task SubscriptionChanged()
        {
            var emailContentHandler = emailContentServiceProvider.GetEmailContentHandler();
            await emailContentHandler.Execute(new EmailProviderContext(){
                Email = IdentityUserSession.Context.Email(),
                FullName = IdentityUserSession.Context.Email(),
                Subject = "Subscription modified.",

                EmailContentContext = new ContentOnlyContext(){
                    ShowWarning = false,
                    Heading = "Subscription Changes.",
                    Content = EmailContentHandler.GenerateSection("Your subscription has been modified.",
                    "If you did not make this change, log into you account or please contact us.")
                },
                EmailContentType = EmailContentType.ContentOnlyEmail
            });
        }

        /// <summary>
        /// Sent when a new subscription is created.
        /// </summary>
        public async Task SubscriptionCreated()
        {
             var emailContentHandler = emailContentServiceProvider.GetEmailContentHandler();
            await emailContentHandler.Execute(new EmailProviderContext(){
                Email = IdentityUserSession.Context.Email(),
                FullName = IdentityUserSession.Context.Email(),
                Subject = "Subscription created.",

                EmailContentContext = new ContentOnlyContext(){
                    ShowWarning = false,
                    Heading = "New Subscription.",
                    Content = EmailContentHandler.GenerateSection("You have successfully created a subscription.",
                    "If you did not create this subscription, check your account or please contact us.")
                },
                EmailContentType = EmailContentType.ContentOnlyEmail
            });
        }

        /// <summary>
        /// Sent when the subscription has ended. The subject calls it cancelled, unlike
        /// SubscriptionCancelled, which covers only auto renewal.
        /// </summary>
        public async Task SubscriptionEnded()
        {
            var emailContentHandler = emailContentServiceProvider.GetEmailContentHandler();
            await emailContentHandler.Execute(new EmailProviderContext(){
                Email = IdentityUserSession.Context.Email(),
                FullName = IdentityUserSession.Context.Email(),
                Subject = "Subscription has been cancelled.",

                EmailContentContext = new ContentOnlyContext(){
                    ShowWarning = false,
                    Heading = "Subscription cancelled.",
                    Content = EmailContentHandler.GenerateSection("Your subscription has now ended. Thank you for using our services.",
                    "If you did not expect this email, please contact us.")
                },
                EmailContentType = EmailContentType.ContentOnlyEmail
            });
        }

        /// <summary>
        /// Sent when a subscription is re-instated, telling the user it will auto renew on the
        /// renewal date.
        /// </summary>
        public async Task SubscriptionRestored()
        {
            var emailContentHandler = emailContentServiceProvider.GetEmailContentHandler();
            await emailContentHandler.Execute(new EmailProviderContext(){
                Email = IdentityUserSession.Context.Email(),
                FullName = IdentityUserSession.Context.Email(),
                Subject = "Subscription has been re-instated.",

                EmailContentContext = new ContentOnlyContext(){
                    ShowWarning = false,
                    Heading = "Subscription restored.",
                    Content = EmailContentHandler.GenerateSection("You subscription has been re-instated and will auto renew on the renewal date.",
                    "If you were not expecting this email, please contact us.")
                },
                EmailContentType = EmailContentType.ContentOnlyEmail
            });
        }
    }
}
