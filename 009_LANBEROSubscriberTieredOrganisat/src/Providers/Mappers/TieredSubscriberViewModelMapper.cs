using LANBERO.Subscriber.Individual.API.Providers.Mappers;
using LANBERO.Subscriber.Individual.API.Providers.Mappers.Interfaces;
using LANBERO.Subscriber.Individual.Models.ViewModels;
using LANBERO.Subscriber.Individual.SQL.Entities;
using LANBERO.Subscriber.Organisations.SQL.Entities;
using LANBERO.Subscriber.TieredOrganisations.Providers.Mappers.Interfaces;
using LANBERO.Subscriber.TieredOrganisations.SQL.Entities;
using LANBERO.Subscriber.TieredOrganisations.ViewModels;

namespace LANBERO.Subscriber.TieredOrganisations.Providers.Mappers
{
    /// <summary>
    /// Maps tiered organisation users and client organisations to their views, and a view back to an
    /// admin user heading a new organisation.
    /// </summary>
    public class TieredSubscriberViewModelMapper : ISubscriberViewModelMapper, IClientViewModelMapper
    {
        private readonly SubscriberViewModelMapper subscriberViewModelMapper = new();

        public SubscriberViewModel Map(User model, SubscriberViewModel view)
        {
            var tieredView = view as TieredOrganisationSubscriberViewModel ?? new TieredOrganisationSubscriberViewModel();
            subscriberViewModelMapper.Map(model, tieredView);
            var organisation = (model as OrganisationUser)?.Organisation;
            tieredView.Name = organisation?.Name;
            tieredView.UsersCount = organisation?.UsersCount ?? 0;
            tieredView.ClientCount = (organisation as NTierOrganisation)?.ClientCount ?? 0;
            tieredView.OrganisationType = (organisation as NTierOrganisation)?.SubscriberTypeId ?? default;
            return tieredView;
        }

        public SubscriberViewModel Map(User model) => Map(model, null);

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
            view.Id = model.Id;
            view.CreatedAtUTC = model.CreatedAtUTC;
            view.Name = model.Name;
            view.UsersCount = model.UsersCount;
            view.ClientCount = model.ClientCount;
            view.OrganisationType = model.SubscriberTypeId;
            return view;
        }

        public User Map(SubscriberViewModel model)
        {
            var mapped = subscriberViewModelMapper.Map(model);
            var tieredView = model as TieredOrganisationSubscriberViewModel;
            var user = new NTierOrganisationUser
            {
                FirstName = mapped.FirstName,
                LastName = mapped.LastName,
                Email = mapped.Email,
                UserAccount = mapped.UserAccount,
                UserPassword = mapped.UserPassword
            };
            var organisation = new NTierOrganisation
            {
                Name = tieredView?.Name,
                SubscriberTypeId = tieredView?.OrganisationType ?? default
            };
            organisation.ManagementTeam = new OrganisationManagement { Organisation = organisation, AdminUser = user };
            user.Organisation = organisation;
            return user;
        }
    }
}
