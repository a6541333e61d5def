using Newtonsoft.Json;
using LANBERO.Subscriber.Individual.API.Converters;
using LANBERO.Subscriber.Individual.API.Providers.Converters.Interfaces;
using LANBERO.Subscriber.Individual.Models.DTO;
using LANBERO.Subscriber.Individual.Models.ViewModels;
using LANBERO.Subscriber.TieredOrganisations.DTO;
using LANBERO.Subscriber.TieredOrganisations.ViewModels;

namespace LANBERO.Subscriber.TieredOrganisations.Providers.Converters
{
    /// <summary>
    /// A signup body is read as a tiered organisation admin's signup.
    /// </summary>
    public class TieredUserDTOConverter : IUserDTOConverter
    {
        public JsonConverter[] GetConverters() => new JsonConverter[] { new BaseConverter<UserSignupDTO, TieredAdminSignupDTO>() };
    }

    /// <summary>
    /// A subscriber or client body is read with its organisation's name and type.
    /// </summary>
    public class TieredSubscriberViewModelConverter : ISubscriberViewModelConverter
    {
        public JsonConverter[] GetConverters() => new JsonConverter[] { new BaseConverter<SubscriberViewModel, TieredOrganisationSubscriberViewModel>() };
    }
}
