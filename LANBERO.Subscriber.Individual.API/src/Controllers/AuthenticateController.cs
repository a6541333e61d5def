/*
 * Authenticates users and returns the signed-in user's record. A GET reads the subject from the
 * current identity session and returns that user, or 401. An anonymous POST fetches the user by
 * the posted credentials and picks an authentication handler from the provider. It hands that
 * handler a context holding the user, the plain and hashed passwords and the JWT settings. The
 * handler writes its outcome into the context, and the controller turns it into a 200 or a 204.
 */
using JWTTokenHelper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Routing;
using LANBERO.Subscriber.Extensions;
using LANBERO.Subscriber.Individual.API.Contexts;
using LANBERO.Subscriber.Individual.API.Extensions;
using LANBERO.Subscriber.Individual.API.Handlers.AuthenticationHandlers.Interfaces;
using LANBERO.Subscriber.Individual.API.Providers.Services.Interfaces;
using LANBERO.Subscriber.Individual.Models.DTO;
using LANBERO.Subscriber.Individual.Services;
using LANBERO.Subscriber.UserSession;

namespace LANBERO.Subscriber.Individual.API.Controllers;

/// <summary>
/// Authorization set on the class covers Get; Post opts out with AllowAnonymous so callers without
/// a token can sign in.
/// </summary>
[Authorize]
[ApiController]
[Route("api/[controller]")]
public class AuthenticateController : ControllerBase
{
    private readonly UserService userService;
    private readonly JwtConfig jwtConfig;
    private readonly IAuthenticationServiceProvider authenticationServiceProvider;
    private readonly IAuthUserFetchService authUserFetchService;

    public AuthenticateController(UserService userService, JwtConfig jwtConfig, IAuthenticationServiceProvider authenticationServiceProvider, IAuthUserFetchService authUserFetchService)
    {
        this.userService = userService ?? throw new ArgumentNullException(nameof(userService));
        this.jwtConfig = jwtConfig ?? throw new ArgumentNullException(nameof(jwtConfig));
        this.authenticationServiceProvider = authenticationServiceProvider?? throw new ArgumentNullException(nameof(authenticationServiceProvider));
        this.authUserFetchService = authUserFetchService ?? throw new ArgumentNullException(nameof(authUserFetchService));
    }

    [HttpGet]
    [Produces("application/json")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(404)]
    [ProducesResponseType(401)]
    public virtual async Task<IActionResult> Get()
    {
        var user = await authUserFetchService.GetUser(IdentityUserSession.Context.Subject());

        // A missing payload and a failed result both give 401, so a session subject that no longer
        // resolves to a user is refused.
        if (user.Data == default || !user.Succeeded)
        {
            return Unauthorized();
        }

        return Ok(user);
    }
    
    [AllowAnonymous]
    [HttpPost]
    [Produces("application/json")]
    [Consumes("application/json")]
    [ProducesResponseType(200)]
    [ProducesResponseType(201)]
    [ProducesResponseType(204)]
    [ProducesResponseType(400)]
    public async Task<IActionResult> Post([FromBody] UserCredentialDto? credentialsDto)
    {
        if (credentialsDto == null)
        {
            return BadRequest();
        }

        var user = await authUserFetchService.GetUser(credentialsDto!);
        
        var handler = authenticationServiceProvider.GetAuthenticationHandler();

        // The fetch result is not checked before this point; if it carries no data, User and
        // HashedPassword are both null and the handler alone decides the outcome.
        var context = new UserValidationContext()
        {
            User = user.Data!,
            UserName = credentialsDto.UserName,
            Password = credentialsDto.Password,
            HashedPassword = user.Data?.UserPassword?.Password,
            JwtConfig = jwtConfig
        };

        await handler.Execute(context);

        // The handler reports only through context.ValidationResult; when it leaves that unset the
        // caller gets 204 with no body rather than an error status.
        if (context.ValidationResult == default)
        {
            return NoContent();
        }

        return Ok(context.ValidationResult);
    }
}
