/*
 * Maps a DTO to a model, with an optional existing target.
 */
namespace LANBERO.Subscriber.Individual.API.Providers.Mappers.Interfaces
{
    public interface IDTOMapper<TDto, TModel> where TModel : class
    {
        TModel Map(TDto dto, TModel model = null);
    }
}
