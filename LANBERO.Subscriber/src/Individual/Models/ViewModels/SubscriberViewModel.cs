/*
 * Subscriber listing view with name, email, creation time and account state flags.
 */
namespace LANBERO.Subscriber.Individual.Models.ViewModels
{
    public class SubscriberViewModel
    {
        public string? FirstName { get; set; }
        public string? LastName { get; set; }
        public string? ClientEmail { get; set; }
        public Guid Id { get; set; }
        public DateTimeOffset? CreatedAtUTC { get; set; }
        public bool AccountActivated { get; set; }
        /// <summary>
        /// Both lock flags default to true, so an instance whose flags are never set shows the
        /// account and password as locked.
        /// </summary>
        public bool AccountLocked { get; set; } = true;
        public bool PasswordLocked { get; set; } = true;
    }
}
