/*
 * Turns a loosely typed request body into T by serializing it back to JSON with Newtonsoft.Json
 * and deserializing that text, applying any converters given.
 */
using Microsoft.AspNetCore.Mvc;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LANBERO.Subscriber.Individual.API.Extensions;

public static class ControllerModelExtensions
{
    public static T? GetModel<T>(this ControllerBase controller, dynamic model, params JsonConverter[] converters) where T : class
    {
        // Null input gives null, which the controllers treat as a bad request.
        if (model == null)
        {
            return null;
        }
        
        string serializedData = JsonConvert.SerializeObject(model);

        if (string.IsNullOrWhiteSpace(serializedData))
        {
            return null;
        }

        return JsonConvert.DeserializeObject<T>(serializedData, converters)!;
    }
}
