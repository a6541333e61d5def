/*
 * Provides owner-only endpoints to read one subscriber, read a filtered page, patch one and add
 * one. Each action checks the role again and converts raw JSON bodies through the injected
 * view-model converters where it needs to. It passes the work to the subscriber service provider
 * and returns that provider's result with Ok. When adding a subscriber succeeds, the same
 * activation welcome email as in sign-up is also sent.
 */
using System;
using System.Threading.Tasks;
using DataContext.Shared.Library.Interfaces;
using LANBERO.Subscriber.Individual.API.Contexts;
using LANBERO.Subscriber.Individual.API.Extensions;
using LANBERO.Subscriber.Individual.API.Providers.Converters.Interfaces;
using LANBERO.Subscriber.Individual.API.Providers.Services.Interfaces;
using LANBERO.Subscriber.Individual.Models;
using LANBERO.Subscriber.Individual.Models.ViewModels;
using ServiceUtility.Models;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;

namespace LANBERO.Subscriber.Individual.API.Controllers
{
    /// <summary>
    /// Every action also checks this role itself and answers Unauthorized without it.
    /// </summary>
    [Authorize(Roles = "OWNER")]
    [ApiController]
    [Route("api/[controller]")]
    public class SubscribersController : ControllerBase
    {
        private readonly ISubscriberViewModelConverter subscriberViewModelConverter;
        private readonly IEmailContentServiceProvider emailContentServiceProvider;
        private readonly ISubscriberServiceProvider subscriberServiceProvider;

        /// <summary>
        /// All three dependencies are required; a null one makes construction throw.
        /// </summary>
        public SubscribersController(
            ISubscriberViewModelConverter subscriberViewModelConverter,
            IEmailContentServiceProvider emailContentServiceProvider,
            ISubscriberServiceProvider subscriberServiceProvider)
        {
            this.subscriberViewModelConverter = subscriberViewModelConverter ??
                throw new ArgumentNullException(nameof(subscriberViewModelConverter));

            this.emailContentServiceProvider = emailContentServiceProvider ??
                throw new ArgumentNullException(nameof(emailContentServiceProvider));

            this.subscriberServiceProvider = subscriberServiceProvider ??
                throw new ArgumentNullException(nameof(subscriberServiceProvider));
        }

        /// <summary>
        /// Gets a subscribers profile
        /// </summary>
        [HttpGet("{id}")]
        [Produces("application/json")]
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [ProducesResponseType(404)]
        [ProducesResponseType(401)]
        public virtual async Task<IActionResult> Get([FromRoute]Guid id)
        {
            if (!User.IsInRole("OWNER"))
            {
                return Unauthorized();
            }

            // Returned with Ok even when the provider reports failure or finds no subscriber.
            var result = await subscriberServiceProvider.FetchSubscriber(id);
            return Ok(result);
        }

        /// <summary>
        /// Gets a page of subscribers, optionally filtered
        /// </summary>
        [HttpGet]
        [Produces("application/json")]
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [ProducesResponseType(404)]
        [ProducesResponseType(401)]
        public virtual async Task<IActionResult> Get([FromQuery]int? page, [FromQuery]string filter)
        {
            if (!User.IsInRole("OWNER"))
            {
                return Unauthorized();
            }

            // How a null page or filter is handled is left to the provider.
            var result = await subscriberServiceProvider.FetchSubscribers(page, filter);
            return Ok(result);
        }

        /// <summary>
        /// Used to update a subscribers profile
        /// </summary>
        [HttpPatch("{id}")]
        public async Task<IActionResult> JsonPatch([FromRoute]Guid id, [FromBody]System.Object requestBody)
        {
            if (!User.IsInRole("OWNER"))
            {
                return Unauthorized();
            }

            // GetConverters needs no null guard because the constructor requires the converter.
            var model = this.GetModel<SubscriberViewModel>(requestBody,
                subscriberViewModelConverter.GetConverters());

            if (model == null)
            {
                // Unlike Post, this BadRequest carries no error body.
                return BadRequest();
            }

            // Save changes
            var result = await subscriberServiceProvider.PatchSubscriber(id, model);

            // Ok is returned whatever the patch result reports.
            return Ok(result);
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
            if (!User.IsInRole("OWNER"))
            {
                return Unauthorized();
            }

            // Built up front so a BadRequest still returns the standard result shape with empty
            // data.
            var result = new ServiceResult<AccountRegistrationResult>
            {
                Data = new AccountRegistrationResult()
            };

            var model = this.GetModel<SubscriberViewModel>(requestBody,
                subscriberViewModelConverter.GetConverters());

            if (model == null)
            {
                return BadRequest(result.AddError(new ServiceResultError
                {
                    Code = "UI-Error",
                    Description = "No information provided"
                }));
            }

            // The provider's result replaces the placeholder.
            result = await subscriberServiceProvider.AddSubscriber(model);
            
            // SendEmail also requires Data.Result to be true, so both flags must hold before
            // anything is sent.
            if (result.Succeeded)
            {
                await SendEmail(result);
            }

            return Ok(result);
        }

        /// <summary>
        /// Sends the welcome email with the activation code only when Data is present and
        /// Data.Result is true.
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

            // Awaited, so a failed send throws out of Post after the subscriber has already been
            // added.
            await emailContentHandler.Execute(emailContext);
        }
    }
}
