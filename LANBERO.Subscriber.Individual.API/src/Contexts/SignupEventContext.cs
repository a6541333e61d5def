/*
 * Payload for sign-up hooks: the mapped user, plus the registration result once creation has
 * succeeded.
 */
using ServiceUtility.Models;
using LANBERO.Subscriber.Individual.Models;
using LANBERO.Subscriber.Individual.SQL.Entities;

namespace LANBERO.Subscriber.Individual.API.Contexts
{
    public class SignupEventContext : SubscriberEventsContext
    {
        public User User { get; set; }
        public ServiceResult<AccountRegistrationResult> Result { get; set; }
    }
}
