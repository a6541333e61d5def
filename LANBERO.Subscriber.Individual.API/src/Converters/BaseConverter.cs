/*
 * A Newtonsoft.Json converter that reads JSON declared as TBase into a new TTarget, so a value
 * typed as TBase is filled in as a TTarget.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace LANBERO.Subscriber.Individual.API.Converters;

public class BaseConverter<TBase, TTarget> : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        // Only an exact match on TBase is claimed; subclasses of TBase are not.
        if (objectType == typeof(TBase))
        {
            return true;
        }
        
        return false;
    }

    public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
    {
        throw new NotImplementedException();
    }

    public override object ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
    {
        if (!CanConvert(objectType))
        {
            throw new ArgumentException($"Invalid type {objectType}");
        }

        if (reader.TokenType == JsonToken.Null)
        {
            return null;
        }
    
        var jObject = JObject.Load(reader);

        // TTarget needs a parameterless constructor; Populate then fills it from the loaded
        // object.
        var target = Activator.CreateInstance<TTarget>();

        serializer.Populate(jObject.CreateReader(), target);

        return target;
    }

    /// <summary>
    /// False stops the serializer from calling WriteJson, so output uses default serialization.
    /// </summary>
    public override bool CanWrite => false;
}
