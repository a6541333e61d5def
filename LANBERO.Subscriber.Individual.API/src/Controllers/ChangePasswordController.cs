/*
 * Changes an account password in two ways and emails the owner afterwards. Post takes a reset code
 * and a new password. ChangePasswordRequest takes the old, new and confirmed passwords for the
 * subject of the current session. Both convert the loosely typed body with GetModel and answer 400
 * with a UI-Error entry when it yields nothing. Otherwise they pass the fields to
 * UserService.UpdatePassword, call SendEmail with the service result and return that result with
 * 200 whatever its outcome, so callers must read its errors.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ServiceUtility.Models;
using LANBERO.Subscriber.Extensions;
using LANBERO.Subscriber.Individual.API.Contexts;
using LANBERO.Subscriber.Individual.API.Extensions;
using LANBERO.Subscriber.Individual.API.Handlers.EmailContentHandlers;
using LANBERO.Subscriber.Individual.API.Providers.Services.Interfaces;
using LANBERO.Subscriber.Individual.Models;
using LANBERO.Subscriber.Individual.Models.DTO;
using LANBERO.Subscriber.Individual.Services;
using LANBERO.Subscriber.UserSession;

namespace LANBERO.Subscriber.Individual.API.Controllers;

/// <summary>
/// The change by code is anonymous; the signed-in change below needs an authorized caller.
/// </summary>
[ApiController]
[Route("api/[controller]")]
public class ChangePasswordController : ControllerBase
{
    private readonly UserService userService;
    private readonly IEmailContentServiceProvider emailContentServiceProvider;

    public ChangePasswordController(UserService userService, IEmailContentServiceProvider emailContentServiceProvider)
    {
        this.userService = userService?? throw new ArgumentNullException(nameof(userService));
        this.emailContentServiceProvider = emailContentServiceProvider?? throw new ArgumentNullException(nameof(emailContentServiceProvider));
    }
    
    [HttpPost]
    [AllowAnonymous]
    [Produces("application/json")]
    [Consumes("application/json")]
    [ProducesResponseType(200)]
    [ProducesResponseType(201)]
    [ProducesResponseType(204)]
    [ProducesResponseType(400)]
    [ProducesResponseType(404)]
    public async Task<IActionResult> Post([FromBody] object requestBody)
    {
        // Built only so the 400 path can return the same result shape with an error attached; on
        // the normal path it is replaced by the service result.
        var result = new ServiceResult<AccountUpdateResult<bool>>()
        {
            Data = new AccountUpdateResult<bool>()
        };

        // The body is bound as object and re-deserialized into the DTO; a null body yields null
        // and takes the 400 branch.
        var requestData = this.GetModel<ChangePasswordDTO>(requestBody);

        if (requestData == default)
        {
            return BadRequest(result.AddError(new()
            {
                Code = "UI-Error",
                Description = "No information provided"
            }));
        }

        result = await userService.UpdatePassword(requestData.ResetCode!, requestData.Password);

        await SendEmail(result);
        
        return Ok(result);
    }
    
    [HttpPost("request")]
    [Authorize]
    [Produces("application/json")]
    [Consumes("application/json")]
    [ProducesResponseType(200)]
    [ProducesResponseType(201)]
    [ProducesResponseType(204)]
    [ProducesResponseType(400)]
    [ProducesResponseType(404)]
    public async Task<IActionResult> ChangePasswordRequest([FromBody] object requestBody)
    {
        var result = new ServiceResult<AccountUpdateResult<bool>>()
        {
            Data = new AccountUpdateResult<bool>()
        };

        var requestData = this.GetModel<ChangePasswordRequestDTO>(requestBody);

        if (requestData == default)
        {
            return BadRequest(result.AddError(new()
            {
                Code = "UI-Error",
                Description = "No information provided"
            }));
        }

        // The user id comes from the session subject, not from the body, so the change applies to
        // the signed-in account.
        result = await userService.UpdatePassword(IdentityUserSession.Context.Subject(), requestData.OldPassword!,requestData.NewPassword!, requestData.ConfirmPassword!);
        
        await SendEmail(result);
        
        return Ok(result);
    }

    private async Task SendEmail(ServiceResult<AccountUpdateResult<bool>> result)
    {
        // The email is sent whenever Data is present; no success flag is checked here, and a null
        // result also skips it.
        if (result?.Data == default)
        {
            return;
        }
        
        var handler = emailContentServiceProvider.GetEmailContentHandler();

        // The content-only template takes a fixed heading and a body section built by
        // EmailContentHandler.GenerateSection from two text fragments.
        var context = new EmailProviderContext()
        {
            Email =  result.Data.Email,
            FullName = result.Data.FullName,
            Subject = "Account password successfully changed.",
            EmailContentContext = new ContentOnlyContext
            {
                Heading = "Your password has been updated.",
                Content = EmailContentHandler.GenerateSection("Your password has been updated so", "you're good to go.")
            },
            EmailContentType = EmailContentType.ContentOnlyEmail
        };
        
        await handler.Execute(context);
    }
}
