/*
 * Turns tiered organisation users and client organisations into
 * TieredOrganisationSubscriberViewModel, adding the client count and organisation type to what the
 * inherited organisation mapper fills in. When a view is mapped back, it supplies tiered user and
 * organisation entities. The client overload runs the user overload on the organisation's admin,
 * then overwrites the identity fields with the organisation's own.
 */
using LANBERO.Subscriber.Individual.Models.ViewModels;
using LANBERO.Subscriber.Individual.SQL.Entities;
using LANBERO.Subscriber.Organisations.API.Providers.Mappers;
using LANBERO.Subscriber.Organisations.SQL.Entities;
using LANBERO.Subscriber.TieredOrganisations.Providers.Mappers.Interfaces;
using LANBERO.Subscriber.TieredOrganisations.SQL.Entities;
using LANBERO.Subscriber.TieredOrganisations.ViewModels;

namespace LANBERO.Subscriber.TieredOrganisations.Providers.Mappers
{
    /// <summary>
    /// Maps tiered organisation users and client organisations to their views, and a view back to an
    /// admin user heading a new organisation of the view's type.
    /// </summary>
    public class TieredSubscriberViewModelMapper : OrganisationSubscriberViewModelMapper, IClientViewModelMapper
    {
        public override SubscriberViewModel Map(User model, SubscriberViewModel view)
        {
            // A null or non-tiered view is swapped for a new tiered one before the base mapper
            // fills it, and the result is cast back to the tiered type.
            var tieredView = (TieredOrganisationSubscriberViewModel)base.Map(model, view as TieredOrganisationSubscriberViewModel ?? new TieredOrganisationSubscriberViewModel());
            // A user outside any organisation, or in one that is not tiered, gets ClientCount 0
            // and the default type.
            var organisation = (model as OrganisationUser)?.Organisation as NTierOrganisation;
            tieredView.ClientCount = organisation?.ClientCount ?? 0;
            tieredView.OrganisationType = organisation?.SubscriberTypeId ?? default;
            return tieredView;
        }

        /// <summary>
        /// A client is shown by its organisation's id, with its admin's details.
        /// </summary>
        public TieredOrganisationSubscriberViewModel Map(NTierOrganisation model)
        {
            if (model == null)
            {
                return null;
            }

            var view = (TieredOrganisationSubscriberViewModel)Map(model.ManagementTeam?.AdminUser, null);
            // These overwrite the admin's values, so the view's Id and creation time are the
            // organisation's, not the admin's.
            view.Id = model.Id;
            view.CreatedAtUTC = model.CreatedAtUTC;
            view.Name = model.Name;
            view.UsersCount = model.UsersCount;
            view.ClientCount = model.ClientCount;
            view.OrganisationType = model.SubscriberTypeId;
            return view;
        }

        protected override OrganisationUser NewUser() => new NTierOrganisationUser();

        /// <summary>
        /// A view that is not tiered yields a null name and the default type id.
        /// </summary>
        protected override Organisation NewOrganisation(SubscriberViewModel model) => new NTierOrganisation
        {
            Name = (model as TieredOrganisationSubscriberViewModel)?.Name,
            SubscriberTypeId = (model as TieredOrganisationSubscriberViewModel)?.OrganisationType ?? default
        };
    }
}
