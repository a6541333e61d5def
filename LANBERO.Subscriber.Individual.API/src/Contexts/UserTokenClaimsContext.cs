/*
 * Holds token claims keyed by name, so each name maps to one value.
 */
using System.Collections.Generic;

namespace LANBERO.Subscriber.Individual.API.Contexts
{
    public class UserTokenClaimsContext
    {
        public Dictionary<string, string> ClaimsDictionary { get; set; }
    }
}
