#nullable enable
namespace LANBERO.Subscriber.Individual.API.Providers.Mappers
{
    using LANBERO.Subscriber.Individual.Models.DTO;
    using LANBERO.Subscriber.Individual.API.Providers.Mappers.Interfaces;

    /// <summary>
    /// Converts <see cref="UserSignupDTO"/> into <see cref="SQL.Entities.User"/>.
    /// </summary>
    public class UserSignUpMapper : IUserSignUpMapper
    {
        /// <summary>
        /// Maps <paramref name="dto"/> and <paramref name="model"/>.
        /// </summary>
        /// <param name="dto">The source object.</param>
        /// <param name="model">The destination object.</param>
        /// <returns>A <see cref="SQL.Entities.User"/> object.</returns>
        public SQL.Entities.User Map(UserSignupDTO? dto, SQL.Entities.User? model = null)
        {
            model ??= new SQL.Entities.User();

            model.Email = dto.User?.Email;
            model.FirstName = dto.User?.FirstName;
            model.LastName = dto.User?.LastName;
            // A new sign-up account is always locked, and it replaces any account already on the
            // model.
            model.UserAccount = new SQL.Entities.UserAccount
            {
                AccountLocked = true
            };
            // The hash and salt are copied as given. The password stays locked unless the request
            // explicitly unlocks it.
            model.UserPassword = new SQL.Entities.UserPassword
            {
                Password = dto.Password?.Password,
                PasswordSalt = dto.Password?.PasswordSalt,
                PasswordLocked = dto.Password?.PasswordLocked ?? true
            };

            return model;
        }
    }
}
