#nullable enable
namespace LANBERO.Subscriber.Individual.API.Providers.Mappers
{
    using LANBERO.Subscriber.Individual.Models.Enums;
    using System;
    using LANBERO.Subscriber.Individual.API.Providers.Mappers.Interfaces;
    using LANBERO.Subscriber.Individual.Models.ViewModels;

    /// <summary>
    /// Provides mapping functionality between <see cref="SQL.Entities.User"/> and <see cref="SubscriberViewModel"/>.
    /// </summary>
    public class SubscriberViewModelMapper : ISubscriberViewModelMapper
    {

        /// <summary>
        /// Converts a database model into a <see cref="SubscriberViewModel"/>.
        /// </summary>
        /// <param name="model">The source database model.</param>
        /// <param name="view">The destination <see cref="SubscriberViewModel"/> to append.</param>
        /// <returns>The resultant <see cref="SubscriberViewModel"/> constructed from the <paramref name="model"/>.</returns>
        public SubscriberViewModel Map(SQL.Entities.User model, SubscriberViewModel? view)
        {
            // Reuses the caller's view when one is given. A null model leaves the account
            // unactivated, locked, password-locked and the Id as Guid.Empty.
            view ??= new SubscriberViewModel();
            view.AccountActivated = model?.UserAccount?.AccountActivated ?? false;
            // A missing account reads as locked, so absent data never shows an account as open.
            view.AccountLocked = model?.UserAccount?.AccountLocked ?? true;
            view.ClientEmail = model?.Email;
            view.FirstName = model?.FirstName;
            view.LastName = model?.LastName;
            // Guid.Empty marks a view with no source record.
            view.Id = model?.Id ?? Guid.Empty;
            // A missing password record reads as locked, matching the account default.
            view.PasswordLocked = model?.UserPassword?.PasswordLocked ?? true;
            view.CreatedAtUTC = model?.CreatedAtUTC;
            return view;
        }

        /// <summary>
        /// Converts a <see cref="SubscriberViewModel"/> into a database model.
        /// </summary>
        /// <param name="model">The <see cref="SubscriberViewModel"/> to convert.</param>
        /// <returns>The resultant database model.</returns>
        public SQL.Entities.User Map(SubscriberViewModel model)
        {
            // Id and CreatedAtUTC are not copied. A null view still yields a user with an
            // unactivated, locked account and a locked password.
            return new SQL.Entities.User
            {
                FirstName = model?.FirstName,
                LastName = model?.LastName,
                Email = model?.ClientEmail,
                UserAccount = new SQL.Entities.UserAccount
                {
                    AccountActivated = model?.AccountActivated ?? false,
                    AccountLocked = model?.AccountLocked ?? true
                },
                UserPassword = new SQL.Entities.UserPassword
                {
                    PasswordLocked = model?.PasswordLocked ?? true
                }
            };
        }

        /// <summary>
        /// Converts a database model into a <see cref="SubscriberViewModel"/>.
        /// </summary>
        /// <param name="model">The source database model.</param>
        /// <returns>The resultant <see cref="SubscriberViewModel"/> constructed from the <paramref name="model"/>.</returns>
        public SubscriberViewModel Map(SQL.Entities.User model) => this.Map(model, null);
    }
}
