/*
 * Declares an email provider whose one method accepts an EmailProviderContext, changes no state
 * and returns nothing.
 */
namespace LANBERO.Subscriber.Individual.API.Providers.Emails
{
    using LANBERO.Subscriber.Individual.API.Contexts;

    public class EmailHtmlContentProvider
    {
        public EmailHtmlContentProvider()
        {
        }
        public void GetHTMLContent(EmailProviderContext context)
        {
        }
    }
}
