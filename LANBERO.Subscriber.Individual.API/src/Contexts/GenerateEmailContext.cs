/*
 * Base for email content contexts; ShowWarning starts true unless cleared.
 */
namespace LANBERO.Subscriber.Individual.API.Contexts
{
    public class GenerateEmailContext
    {
        public bool ShowWarning { get; set; } = true;
    }
}
