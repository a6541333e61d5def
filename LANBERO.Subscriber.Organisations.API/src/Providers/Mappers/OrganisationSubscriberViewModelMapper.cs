/*
 * Converts between users and subscriber views in organisation mode. A private
 * SubscriberViewModelMapper handles the fields every subscriber has, and this class adds the
 * organisation's name and user count. Mapping a view back to a user always creates a new user,
 * organisation and management team, with the user as admin.
 */
using LANBERO.Subscriber.Individual.API.Providers.Mappers;
using LANBERO.Subscriber.Individual.API.Providers.Mappers.Interfaces;
using LANBERO.Subscriber.Individual.Models.ViewModels;
using LANBERO.Subscriber.Individual.SQL.Entities;
using LANBERO.Subscriber.Organisations.Models.ViewModels;
using LANBERO.Subscriber.Organisations.SQL.Entities;

namespace LANBERO.Subscriber.Organisations.API.Providers.Mappers
{
    /// <summary>
    /// Maps organisation users to subscriber views with their organisation, and back.
    /// </summary>
    public class OrganisationSubscriberViewModelMapper : ISubscriberViewModelMapper
    {
        private readonly SubscriberViewModelMapper subscriberViewModelMapper = new();

        public virtual SubscriberViewModel Map(User model, SubscriberViewModel view)
        {
            // A null or plain SubscriberViewModel is not filled in place. A new
            // OrganisationSubscriberViewModel is filled instead, so callers must use the returned
            // object.
            var organisationView = view as OrganisationSubscriberViewModel ?? new OrganisationSubscriberViewModel();
            subscriberViewModelMapper.Map(model, organisationView);
            var organisation = (model as OrganisationUser)?.Organisation;
            organisationView.Name = organisation?.Name;
            // A user that is not an OrganisationUser, or has no organisation, gives a null Name
            // and a UsersCount of 0.
            organisationView.UsersCount = organisation?.UsersCount ?? 0;
            return organisationView;
        }

        public SubscriberViewModel Map(User model) => Map(model, null);

        /// <summary>
        /// The user and its organisation are new: the organisation takes the view's name and the
        /// user heads its management team.
        /// </summary>
        public User Map(SubscriberViewModel model)
        {
            // Only the names, email, account and password are copied from the base mapper's
            // result. Any other field it set is dropped.
            var mapped = subscriberViewModelMapper.Map(model);
            var user = NewUser();
            user.FirstName = mapped.FirstName;
            user.LastName = mapped.LastName;
            user.Email = mapped.Email;
            user.UserAccount = mapped.UserAccount;
            user.UserPassword = mapped.UserPassword;
            user.Organisation = NewOrganisation(model);
            user.Organisation.ManagementTeam = new OrganisationManagement { Organisation = user.Organisation, AdminUser = user };
            return user;
        }

        /// <summary>
        /// Both factories are virtual so that a derived mapper can create its own user and
        /// organisation types.
        /// </summary>
        protected virtual OrganisationUser NewUser() => new OrganisationUser();

        protected virtual Organisation NewOrganisation(SubscriberViewModel model) => new Organisation { Name = (model as OrganisationSubscriberViewModel)?.Name };
    }
}
