/*
 * Hands out the email content handler; the shown controllers call it once per email they send.
 */
using LANBERO.Subscriber.Individual.API.Handlers.EmailContentHandlers.Interfaces;

namespace LANBERO.Subscriber.Individual.API.Providers.Services.Interfaces
{
    public interface IEmailContentServiceProvider
    {
        IEmailContentHandler GetEmailContentHandler();
    }
}
