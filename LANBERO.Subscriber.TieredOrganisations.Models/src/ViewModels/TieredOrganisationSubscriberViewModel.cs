/*
 * Extends the organisation subscriber view model with a client count and the organisation's type
 * flags.
 */
using LANBERO.Subscriber.TieredOrganisations.Enums;
using LANBERO.Subscriber.Organisations.Models.ViewModels;

namespace LANBERO.Subscriber.TieredOrganisations.ViewModels
{
    public class TieredOrganisationSubscriberViewModel : OrganisationSubscriberViewModel
    {
        public int ClientCount { get; set; }

        public OrganisationTypeId OrganisationType { get; set; }
    }
}
