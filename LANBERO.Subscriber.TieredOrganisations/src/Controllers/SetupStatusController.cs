/*
 * Authorized JSON endpoint that reports setup status for the caller's organisation. It reads the
 * organisation id from the current user session and passes it to the setup status service.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using LANBERO.Subscriber.TieredOrganisations.Providers.Services.Interfaces;
using LANBERO.Subscriber.TieredOrganisations.Services;
using LANBERO.Subscriber.UserSession;
using LANBERO.Subscriber.Organisations.Models.Extensions;
using Microsoft.AspNetCore.Authorization;

namespace LANBERO.Subscriber.TieredOrganisations.Controllers;

[Authorize]
[ApiController]
[Route("api/setup-status")]
public class SetupStatusController : ControllerBase
{
    private readonly NTierOrganisationService nTierOrganisationService;
    private readonly ISetupStatusService setupStatusService;

    public SetupStatusController(NTierOrganisationService nTierOrganisationService, ISetupStatusService setupStatusService)
    {
        // Null dependencies fail when the controller is constructed rather than on the first
        // request.
        this.nTierOrganisationService = nTierOrganisationService ?? throw new ArgumentNullException(nameof(nTierOrganisationService));
        this.setupStatusService = setupStatusService ?? throw new ArgumentNullException(nameof(setupStatusService));
    }

    [HttpGet]
    [Produces("application/json")]
    [ProducesResponseType(StatusCodes.Status200OK)]
    [ProducesResponseType(StatusCodes.Status400BadRequest)]
    [ProducesResponseType(StatusCodes.Status404NotFound)]
    [ProducesResponseType(StatusCodes.Status401Unauthorized)]
    public async Task<IActionResult> Get()
    {
        // The organisation id comes from the session context, so the request itself carries no id
        // to query.
        var result = await setupStatusService.GetSetupStatus(IdentityUserSession.Context.OrganisationId());

        // The whole ServiceResult wrapper is serialised into a 200 OK response, whatever it holds.
        return Ok(result);
    }
}
