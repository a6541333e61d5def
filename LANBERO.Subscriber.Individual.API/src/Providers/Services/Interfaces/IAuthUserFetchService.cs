/*
 * Fetches a user for authentication in one of two ways. By submitted credentials it returns the
 * stored entity, and by id it returns a basic view model, each wrapped in a service result.
 */
using System;
using System.Threading.Tasks;
using ServiceUtility.Models;
using LANBERO.Subscriber.Individual.API.Contexts;
using LANBERO.Subscriber.Individual.Models.DTO;
using LANBERO.Subscriber.Individual.Models.ViewModels;
using LANBERO.Subscriber.Individual.SQL.Entities;

namespace LANBERO.Subscriber.Individual.API.Providers.Services.Interfaces
{
    public interface IAuthUserFetchService
    {
        Task<ServiceResult<User>> GetUser(UserCredentialDto userCredentialDto);
        Task<ServiceResult<BasicUserViewModel>> GetUser(Guid id);
    }
}
