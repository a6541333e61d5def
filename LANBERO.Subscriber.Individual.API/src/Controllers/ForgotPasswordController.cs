/*
 * Starts a password reset. An anonymous POST with an email asks UserService for a reset code and
 * mails that code to the account owner. The body goes through GetModel, and an empty one yields
 * 400 with a UI-Error entry. The token in the service result is emailed and then removed before
 * the result is returned, so the reset code reaches the user only by email.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using ServiceUtility.Models;
using LANBERO.Subscriber.Individual.API.Contexts;
using LANBERO.Subscriber.Individual.API.Extensions;
using LANBERO.Subscriber.Individual.API.Handlers.EmailContentHandlers;
using LANBERO.Subscriber.Individual.API.Providers.Services.Interfaces;
using LANBERO.Subscriber.Individual.Models;
using LANBERO.Subscriber.Individual.Models.DTO;
using LANBERO.Subscriber.Individual.Services;

namespace LANBERO.Subscriber.Individual.API.Controllers;

[ApiController]
[Route("api/[controller]")]
[AllowAnonymous]
public class ForgotPasswordController : ControllerBase
{
    private readonly UserService userService;
    private readonly IEmailContentServiceProvider emailContentServiceProvider;

    public ForgotPasswordController(UserService userService, IEmailContentServiceProvider emailContentServiceProvider)
    {
        this.userService = userService?? throw new ArgumentNullException(nameof(userService));
        this.emailContentServiceProvider = emailContentServiceProvider?? throw new ArgumentNullException(nameof(emailContentServiceProvider));
    }
    
    [HttpPost]
    [Produces("application/json")]
    [Consumes("application/json")]
    [ProducesResponseType(200)]
    [ProducesResponseType(201)]
    [ProducesResponseType(204)]
    [ProducesResponseType(400)]
    [ProducesResponseType(404)]
    public async Task<IActionResult> Post([FromBody] object requestBody)
    {
        var result = new ServiceResult<ForgotPasswordToken>();
        
        var requestData = this.GetModel<ForgotPasswordDTO>(requestBody);

        if (requestData == default)
        {
            return BadRequest(result.AddError(new()
            {
                Code = "UI-Error",
                Description = "No information provided"
            }));
        }

        result = await userService.GenerateResetCode(requestData.Email!);

        await SendEmail(result);

        // Clearing Data after SendEmail keeps the reset token, email and name out of the HTTP
        // response. The order matters, because SendEmail reads those values from Data.
        if (result != null)
        {
            result.Data = default;
        }
        
        return Ok(result);
    }
    
    private async Task SendEmail(ServiceResult<ForgotPasswordToken> token)
    {
        // No data means no code was issued, so no email goes out; the caller still receives the
        // service result.
        if (token?.Data == default)
        {
            return;
        }

        var handler = emailContentServiceProvider.GetEmailContentHandler();

        // EmailContentType.ForgotPassword is paired with a ForgotPasswordContext that carries the
        // reset token into the email content.
        await handler.Execute(new EmailProviderContext()
            {
                Email = token.Data.Email, 
                FullName = token.Data.FullName,
                Subject = "Password Reset",
                EmailContentContext = new ForgotPasswordContext
                {
                    ResetCode = token.Data.ResetToken
                },
                EmailContentType = EmailContentType.ForgotPassword
            });
    }
}
