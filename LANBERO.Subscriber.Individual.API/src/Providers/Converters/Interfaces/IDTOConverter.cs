/*
 * Supplies the Newtonsoft JSON converters used when turning raw request bodies into typed models.
 */
using Microsoft.AspNetCore.JsonPatch.Converters;
using Newtonsoft.Json;
using LANBERO.Subscriber.Individual.API.Converters;

namespace LANBERO.Subscriber.Individual.API.Providers.Converters.Interfaces
{
    public interface IDTOConverter
    {
        JsonConverter[] GetConverters();
    }
}
