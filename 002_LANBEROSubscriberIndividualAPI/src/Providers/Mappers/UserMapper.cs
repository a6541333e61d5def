#nullable enable
namespace LANBERO.Subscriber.Individual.API.Providers.Mappers
{
    using LANBERO.Subscriber.Individual.Models.DTO;
    using LANBERO.Subscriber.Individual.Models.Enums;
    using LANBERO.Subscriber.Individual.API.Providers.Mappers.Interfaces;
    using LANBERO.Subscriber.Individual.SQL.Entities;

    /// <summary>
    /// Converts <see cref="UserDTO"/> to the underlying database model and vice-versa.
    /// </summary>
    public class UserMapper : IUserMapper
    {
        /// <summary>
        /// Converts <paramref name="dto"/> to an instance of <see cref="User"/>.
        /// </summary>
        /// <param name="dto">The <see cref="UserDTO"/> to convert.</param>
        /// <param name="model">An optional model to append.</param>
        /// <returns>The resulting <see cref="User"/>.</returns>
        public User Map(UserDTO? dto, User? model = null)
        {
            // Always builds a new User holding only the email and names. UserAccount and
            // UserPassword are left unset.
            return new User
            {
                Email = dto?.Email,
                FirstName = dto?.FirstName,
                LastName = dto?.LastName
            };
        }
    }
}
