/*
 * Builds the contract record for an organisation subscription: BuildContract returns a new
 * OrganisationContract stamped with the OrganisationId taken from IdentityUserSession.Context.
 */
using LANBERO.Subscriptions.Plans.Services.Interfaces;
using LANBERO.Subscriptions.Plans.SQL.Entities;
using LANBERO.Subscriber.UserSession;
using LANBERO.Subscriber.Organisations.SQL.Entities;
using LANBERO.Subscriber.Organisations.Models.Extensions;

namespace LANBERO.Subscriber.Organisations.Services;

public class OrganisationContractBuilder : IContractBuilder
{

    public OrganisationContractBuilder()
    {
    }

    /// <summary>
    /// Build an OrganisationContract
    /// </summary>
    /// <returns>
    /// The generated OrganisationContract
    /// </returns>
    public Contract BuildContract() {

        // The id is read on each BuildContract call rather than in the constructor, so it reflects
        // the session context at the moment of the call.
        return new OrganisationContract() {

            OrganisationId = IdentityUserSession.Context.OrganisationId()
        };

    }

}
