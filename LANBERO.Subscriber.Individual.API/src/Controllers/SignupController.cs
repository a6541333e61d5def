/*
 * Exposes anonymous endpoints for sign-up and account activation. Each one reads a raw JSON body
 * into a DTO and answers BadRequest when no DTO results. Otherwise it hands the work to the user
 * service and, when the outcome qualifies, sends an email through the handler from the email
 * content provider. Registration also runs optional pre and post sign-up events around user
 * creation. It places the activation code on the result only long enough for the welcome email to
 * use it.
 */
using System;
using System.Data.Common;
using System.Threading.Tasks;
using LANBERO.Subscriber.Individual.API.Contexts;
using LANBERO.Subscriber.Individual.API.Extensions;
using LANBERO.Subscriber.Individual.API.Providers.Converters.Interfaces;
using LANBERO.Subscriber.Individual.API.Providers.Mappers.Interfaces;
using LANBERO.Subscriber.Individual.API.Providers.Services;
using LANBERO.Subscriber.Individual.API.Providers.Services.Interfaces;
using LANBERO.Subscriber.Individual.Models;
using LANBERO.Subscriber.Individual.Models.DTO;
using LANBERO.Subscriber.Individual.Models.Enums;
using LANBERO.Subscriber.Individual.Services;
using LANBERO.Subscriber.Individual.SQL.Entities;
using ServiceUtility.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace LANBERO.Subscriber.Individual.API.Controllers
{
    /// <summary>
    /// AllowAnonymous lets callers reach every action here without signing in.
    /// </summary>
    [ApiController]
    [Route("api/[controller]")]
    [AllowAnonymous]
    public class SignupController : ControllerBase
    {
        private readonly UserService userService;
        private readonly IUserDTOConverter userDTOConverter;
        private readonly IUserMapper userMapper;
        private readonly IUserSignUpMapper userSignUpMapper;
        private readonly IEmailContentServiceProvider emailContentServiceProvider;
        private readonly SignupEvents signupEvents;

        public SignupController(
            UserService userService,
            IUserDTOConverter userDTOConverter,
            IUserMapper userMapper,
            IUserSignUpMapper userSignUpMapper,
            IEmailContentServiceProvider emailContentServiceProvider,
            SignupEvents signupEvents)
        {

            this.userService = userService ??
                throw new ArgumentNullException(nameof(userService));

            // Not null-checked; Post copes with a null converter service by passing null
            // converters to GetModel.
            this.userDTOConverter = userDTOConverter;
            this.userMapper = userMapper ??
                throw new ArgumentNullException(nameof(userMapper));

            this.userSignUpMapper = userSignUpMapper ??
                throw new ArgumentNullException(nameof(userSignUpMapper));

            this.emailContentServiceProvider = emailContentServiceProvider ??
                throw new ArgumentNullException(nameof(emailContentServiceProvider));

            // May be null; Post then skips both sign-up events.
            this.signupEvents = signupEvents;
        }

        /// <summary>
        /// Activates an account and sends a confirmation email only when the activation result
        /// carries the Activated flag.
        /// </summary>
        [HttpPost("activate-account")]
        public async Task<IActionResult> ActivateAccount([FromBody] System.Object requestBody)
        {
            // Built up front so a BadRequest still returns the standard result shape with an empty
            // data object.
            var result = new ServiceResult<AccountUpdateResult<AccoutActivationStatus>> { Data = new AccountUpdateResult<AccoutActivationStatus>() };
            var dto = this.GetModel<ActivateAccountDTO>(requestBody);

            // A null DTO is the only input rejected here; all other validation is left to the user
            // service.
            if (dto == null)
            {
                return BadRequest(result.AddError(new ServiceResultError
                {
                    Code = "UI-Error",
                    Description = "No information provided"
                }));
            }

            // The service's result fully replaces the placeholder built above.
            result =  await userService.ActivateAccount(dto);

            // Called whatever the outcome; SendEmail decides for itself whether anything is sent.
            await SendEmail(result);

            // A failed activation still answers 200 Ok, so callers must read Succeeded and the
            // errors in the body.
            return Ok(result);
        }

        /// <summary>
        /// Sends nothing when the result or its data is null or when Activated is not among the
        /// status flags.
        /// </summary>
        private async Task SendEmail(ServiceResult<AccountUpdateResult<AccoutActivationStatus>> result)
        {
            // HasFlag tests bits, so a status that combines Activated with other flags still sends
            // the email.
            if (result?.Data == null ||
                !result.Data.Result.HasFlag(AccoutActivationStatus.Activated))
            {
                return;
            }

            // A handler is fetched for each email and receives the whole context, including the
            // ContentOnlyEmail type set below.
            var emailContentHandler = emailContentServiceProvider.GetEmailContentHandler();
            var emailContext = new EmailProviderContext
            {
                Email = result.Data.Email,
                FullName = result.Data.FullName,
                Subject = "Your account has been activated.",
                EmailContentContext = new ContentOnlyContext
                {
                    Heading = "Your account has been activated.",
                    Content = LANBERO.Subscriber.Individual.API.Handlers.EmailContentHandlers.EmailContentHandler.GenerateSection(new string[]
                    {
                        "Your account has now been activated and your profile setup complete, so",
                        "you're good to go."
                    }),
                },
                EmailContentType = LANBERO.Subscriber.Individual.API.Contexts.EmailContentType.ContentOnlyEmail
            };

            // Awaited, so an exception from the handler escapes ActivateAccount after the account
            // has already been activated.
            await emailContentHandler.Execute(emailContext);
        }

        [HttpPost]
        [Produces("application/json")]
        [Consumes("application/json")]
        [ProducesResponseType(200)]
        [ProducesResponseType(201)]
        [ProducesResponseType(204)]
        [ProducesResponseType(400)]
        [ProducesResponseType(404)]
        public async Task<IActionResult> Post([FromBody]System.Object requestBody)
        {
            var result = new ServiceResult<AccountRegistrationResult> { Data = new AccountRegistrationResult() };
            // When no converter service was injected, null converters are passed.
            var dto = this.GetModel<UserSignupDTO>(requestBody,
                userDTOConverter?.GetConverters());

            if (dto == null)
            {
                return BadRequest(result.AddError(new ServiceResultError
                {
                    Code = "UI-Error",
                    Description = "No information provided"
                }));
            }

            if (dto.User == null)
            {
                return BadRequest(result.AddError(new ServiceResultError
                {
                    Code = "UI-Error",
                    Description = "User information required"
                }));
            }

            // Only null is rejected; an empty password goes on to mapping and creation.
            if (dto.Password == null)
            {
                return BadRequest(result.AddError(new ServiceResultError
                {
                    Code = "UI-Error",
                    Description = "Password information required"
                }));
            }

            var user = userSignUpMapper.Map(dto);

            if (this.signupEvents != null)
            {
                // The pre-event receives the same user instance that CreateAsync stores next.
                await signupEvents.PreActionEvent(new SignupEventContext
                {
                    User = user
                });
            }

            var createUser = await userService.CreateAsync(user);
            result = createUser.CloneTo(result.Data);

            if (createUser.Succeeded)
            {
                if (this.signupEvents != null)
                {
                    // Runs before the registration fields below are filled, so its Result does not
                    // yet carry the code, email, name or id.
                    await signupEvents.PostActionEvent(new SignupEventContext
                    {
                        User = user,
                        Result = result
                    });
                }

                // The activation code is placed on the result only so SendEmail can read it, and
                // it is blanked again after sending.
                result.Data.AuthenticationCode = user?.UserAccount?.ActivationCode ?? string.Empty;
                // Always true at this point; SendEmail sends nothing without it.
                result.Data.Result = createUser.Succeeded;
                result.Data.Email = user?.Email ?? string.Empty;
                // With a null user, both names render empty and this yields a single space.
                result.Data.FullName = $"{user?.FirstName} {user?.LastName}";
                result.Data.Id = user?.UserAccount?.Id ?? Guid.Empty;

                await SendEmail(result);

                // Cleared so the success response does not carry the activation code.
                result.Data.AuthenticationCode = string.Empty;
            }

            // A failed creation still answers 200 Ok, with the failure reported inside the result.
            return Ok(result);
        }

        /// <summary>
        /// Registration overload: it sends only when Data.Result is true and passes the activation
        /// code through AccountCreatedContext as the NewUserAccount type.
        /// </summary>
        private async Task SendEmail(ServiceResult<AccountRegistrationResult> result)
        {
            if (result?.Data == null ||
                !result.Data.Result)
            {
                return;
            }

            var emailContentHandler = emailContentServiceProvider.GetEmailContentHandler();
            var emailContext = new EmailProviderContext
            {
                Email = result.Data.Email,
                FullName = result.Data.FullName,
                Subject = "Welcome. Your account activation link.",
                EmailContentContext = new AccountCreatedContext
                {
                    AuthCode = result.Data.AuthenticationCode
                },
                EmailContentType = Contexts.EmailContentType.NewUserAccount
            };

            // Awaited, so a failed send throws out of Post after the user has already been
            // created.
            await emailContentHandler.Execute(emailContext);
        }
    }
}
