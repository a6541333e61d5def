/*
 * Pairs an icon and a label with an organisation type value for listing subscriber types.
 */
using LANBERO.Subscriber.TieredOrganisations.Enums;

namespace LANBERO.Subscriber.TieredOrganisations.ViewModels
{
    public class SubscriberListItem
    {
        public string Icon { set; get; }

        public string Label { set; get; }

        public OrganisationTypeId Value { get; set; }
    }
}
