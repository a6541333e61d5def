using LANBERO.Subscriber.Individual.API.Providers.Converters.Interfaces;
using Newtonsoft.Json;

namespace LANBERO.Subscriber.Individual.API.Providers.Converters
{
    /// <summary>
    /// Individual subscribers read the DTOs as declared, so no converter is needed.
    /// </summary>
    public class UserDTOConverter : IUserDTOConverter, ISubscriberViewModelConverter
    {
        public JsonConverter[] GetConverters() => new JsonConverter[0];
    }
}
