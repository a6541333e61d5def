using LANBERO.Subscriber.Individual.API.Providers.Mappers.Interfaces;
using LANBERO.Subscriber.TieredOrganisations.SQL.Entities;
using LANBERO.Subscriber.TieredOrganisations.ViewModels;

namespace LANBERO.Subscriber.TieredOrganisations.Providers.Mappers.Interfaces
{
    /// <summary>
    /// Maps a client organisation to the view of its admin and counts.
    /// </summary>
    public interface IClientViewModelMapper
    {
        TieredOrganisationSubscriberViewModel Map(NTierOrganisation model);
    }

    /// <summary>
    /// Maps a client's signup to its admin user and organisation.
    /// </summary>
    public interface IClientSignUpMapper : IUserSignUpMapper
    {
    }
}
