/*
 * Service boundary behind the subscribers controller. It fetches one subscriber, or a page
 * optionally filtered by text, patches one by id, and adds one. Adding returns the registration
 * details that the controller uses for the welcome email.
 */
using System;
using System.Threading.Tasks;
using DataContext.Shared.Library.Interfaces;
using ServiceUtility.Models;
using LANBERO.Subscriber.Individual.Models;
using LANBERO.Subscriber.Individual.Models.ViewModels;

namespace LANBERO.Subscriber.Individual.API.Providers.Services.Interfaces
{
    public interface ISubscriberServiceProvider
    {
        Task<ServiceResult<SubscriberViewModel>> FetchSubscriber(Guid id);
        Task<ServiceResult<IPaginate<SubscriberViewModel>>> FetchSubscribers(int? page, string filter);
        Task<ServiceResult<bool>> PatchSubscriber(Guid id, SubscriberViewModel model);
        Task<ServiceResult<AccountRegistrationResult>> AddSubscriber(SubscriberViewModel model);
    }
}
