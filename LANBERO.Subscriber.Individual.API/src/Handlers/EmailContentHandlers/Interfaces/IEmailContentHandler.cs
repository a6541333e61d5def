/*
 * A chained email content step: SetNext links the following handler, and Execute receives the full
 * email request context.
 */
using System.Threading.Tasks;
using LANBERO.Subscriber.Individual.API.Contexts;

namespace LANBERO.Subscriber.Individual.API.Handlers.EmailContentHandlers.Interfaces
{
    public interface IEmailContentHandler
    {
        IEmailContentHandler SetNext(IEmailContentHandler next);
        Task Execute(EmailProviderContext context);
    }
}
