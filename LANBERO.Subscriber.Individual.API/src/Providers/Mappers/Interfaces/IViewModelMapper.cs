/*
 * Converts entities to view models, either filling a supplied view or returning one; the
 * subscriber mapper also converts a view model back to a User.
 */
using LANBERO.Subscriber.Individual.Models.ViewModels;
using LANBERO.Subscriber.Individual.SQL.Entities;

namespace LANBERO.Subscriber.Individual.API.Providers.Mappers.Interfaces
{
    public interface IViewModelMapper<TView, TModel> 
        where TView : class where TModel : class 
    {
        TView Map(TModel model, TView view);
        TView Map(TModel model);
    }

    public interface ISubscriberViewModelMapper : IViewModelMapper<SubscriberViewModel, User>
    {
        User Map(SubscriberViewModel model);
    }
}
