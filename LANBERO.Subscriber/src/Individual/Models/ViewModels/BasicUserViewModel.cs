/*
 * Minimal user view that carries only the identifier.
 */
namespace LANBERO.Subscriber.Individual.Models.ViewModels
{
    public class BasicUserViewModel
    {
        public Guid Id { get; set; }
    }
}
