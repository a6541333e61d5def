/*
 * Holds heading, subject and body text for emails that carry only free-form content.
 */
namespace LANBERO.Subscriber.Individual.API.Contexts
{
    public class ContentOnlyContext : GenerateEmailContext
    {
        public string Heading { get; set; }
        public string ContentSubject {  get; set; }
        public string Content { get; set; }
    }
}
