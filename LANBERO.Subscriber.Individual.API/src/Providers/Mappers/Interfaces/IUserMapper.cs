/*
 * Two separate interfaces let the user mapper and the signup mapper each be registered and
 * injected on their own.
 */
using LANBERO.Subscriber.Individual.Models.DTO;
using LANBERO.Subscriber.Individual.SQL.Entities;

namespace LANBERO.Subscriber.Individual.API.Providers.Mappers.Interfaces
{
    public interface IUserMapper : IDTOMapper<UserDTO, User>
    {
    }

    public interface IUserSignUpMapper : IDTOMapper<UserSignupDTO, User>
    {
    }
}
