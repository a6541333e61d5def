/*
 * Checks reset codes and sets a new password from one. The first action reads a reset code from
 * the body and returns the result of UserService.VerifyCode. Post passes the code and the new
 * password to ResetPassword, then emails a confirmation when the result carries account details.
 * Both actions are anonymous and bind the body as object, turning it into a ChangePasswordDTO
 * through GetModel.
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
public class ResetPasswordController : ControllerBase
{
    private readonly UserService userService;
    private readonly IEmailContentServiceProvider emailContentServiceProvider;

    public ResetPasswordController(UserService userService, IEmailContentServiceProvider emailContentServiceProvider)
    {
        this.userService = userService?? throw new ArgumentNullException(nameof(userService));
        this.emailContentServiceProvider = emailContentServiceProvider?? throw new ArgumentNullException(nameof(emailContentServiceProvider));
    }

    /// <summary>
    /// The route template holds one parameter segment whose value the method never reads; the code
    /// comes from the body instead.
    /// </summary>
    [HttpPost("{verify-code}")]
    [Produces("application/json")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(404)]
    [ProducesResponseType(401)]
    public virtual async Task<IActionResult> Get([FromBody]object requestBody)
    {
        var requestData = this.GetModel<ChangePasswordDTO>(requestBody);
        
        if (requestData == default)
        {
            return BadRequest();
        }

        // Only ResetCode is used here, and the verification result is returned as it is with 200.
        var data = await userService.VerifyCode(requestData.ResetCode!);
        
        return Ok(data);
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
        // Exists so the 400 path can return a ServiceResult carrying an error; on the normal path
        // the service result replaces it.
        var result = new ServiceResult<PasswordChangedResult>();
        
        var requestData = this.GetModel<ChangePasswordDTO>(requestBody);

        if (requestData == default)
        {
            return BadRequest(result.AddError(new()
            {
                Code = "UI-Error",
                Description = "No information provided"
            }));
        }

        result = await userService.ResetPassword(requestData.ResetCode!, requestData.Password);

        await SendEmail(result);
        
        return Ok(result);
    }

    private async Task SendEmail(ServiceResult<PasswordChangedResult> result)
    {
        // A missing result or missing Data skips the confirmation email, while the response is
        // unaffected.
        if (result?.Data == default)
        {
            return;
        }
        
        var handler = emailContentServiceProvider.GetEmailContentHandler();

        // The confirmation uses the content-only template, with a fixed heading and a section
        // built by GenerateSection.
        var context = new EmailProviderContext()
        {
            Email =  result.Data.Email,
            FullName = result.Data.FullName,
            Subject = "Account password has been successfully reset.",
            EmailContentContext = new ContentOnlyContext
            {
                Heading = "Password has been reset.",
                Content = EmailContentHandler.GenerateSection("Your new password has been saved so", "you're good to go.")
            },
            EmailContentType = EmailContentType.ContentOnlyEmail
        };
        
        await handler.Execute(context);
    }
}
