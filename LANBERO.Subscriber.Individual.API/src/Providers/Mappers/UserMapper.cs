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
            // Fills the given User, or a new one, with the email and names only. UserAccount and
            // UserPassword are left as they are.
            model ??= new User();
            model.Email = dto?.Email;
            model.FirstName = dto?.FirstName;
            model.LastName = dto?.LastName;
            return model;
        }
    }
}
