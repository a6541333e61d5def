using Newtonsoft.Json;
using LANBERO.Subscriber.Individual.API.Converters;
using LANBERO.Subscriber.Individual.API.Providers.Converters.Interfaces;
using LANBERO.Subscriber.Individual.Models.DTO;
using LANBERO.Subscriber.Individual.Models.ViewModels;
using LANBERO.Subscriber.Organisations.Models.DTO;
using LANBERO.Subscriber.Organisations.Models.ViewModels;

namespace LANBERO.Subscriber.Organisations.API.Providers.Converters
{
    /// <summary>
    /// A signup body is read as an organisation admin's signup.
    /// </summary>
    public class OrganisationUserDTOConverter : IUserDTOConverter
    {
        public JsonConverter[] GetConverters() => new JsonConverter[] { new BaseConverter<UserSignupDTO, AdminSignupDTO>() };
    }

    /// <summary>
    /// A subscriber body is read with its organisation's name.
    /// </summary>
    public class OrganisationSubscriberViewModelConverter : ISubscriberViewModelConverter
    {
        public JsonConverter[] GetConverters() => new JsonConverter[] { new BaseConverter<SubscriberViewModel, OrganisationSubscriberViewModel>() };
    }
}
