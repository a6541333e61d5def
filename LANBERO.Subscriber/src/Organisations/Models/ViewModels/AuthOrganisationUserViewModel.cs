using LANBERO.Subscriber.Individual.Models.ViewModels;

namespace LANBERO.Subscriber.Organisations.Models.ViewModels
{
    /// <summary>
    /// The signed-in organisation user with the admin of its organisation.
    /// </summary>
    public class AuthOrganisationUserViewModel : BasicUserViewModel
    {
        public Guid? AdminUserId { get; set; }
    }
}
