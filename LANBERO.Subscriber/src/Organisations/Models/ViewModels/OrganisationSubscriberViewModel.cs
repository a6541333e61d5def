using LANBERO.Subscriber.Individual.Models.ViewModels;

namespace LANBERO.Subscriber.Organisations.Models.ViewModels
{
    /// <summary>
    /// A subscriber with the name and user count of its organisation.
    /// </summary>
    public class OrganisationSubscriberViewModel : SubscriberViewModel
    {
        public string? Name { get; set; }
        public int UsersCount { get; set; }
    }
}
