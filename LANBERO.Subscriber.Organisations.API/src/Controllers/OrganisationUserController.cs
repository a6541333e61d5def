/*
 * Serves HTTP endpoints that list, read, create and patch users of the caller's organisation,
 * whose id is read from IdentityUserSession.Context.OrganisationId() on each request. Untyped JSON
 * bodies become a SubscriberViewModel through GetModel and the converter's converters, and
 * subscriberViewModelMapper then maps that model to a user entity. Outgoing users go back through
 * the same mapper. Creation saves a locked, not-activated account with a generated password
 * through OrganisationUserService, then emails the activation code via SendEmail and blanks it in
 * the response. Patching loads the existing user within the organisation and replaces only the
 * names and the lock and activation flags.
 */
using Data.SQL.Client.Operations;
using Data.SQL.Client.Operations.Parameters;
using DataContext.Shared.Library.CRUD;
using DataContext.Shared.Library.Extensions;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using ServiceUtility.Models;
using LANBERO.Subscriber.Individual.API.Extensions;
using LANBERO.Subscriber.Individual.API.Providers.Converters.Interfaces;
using LANBERO.Subscriber.Individual.API.Providers.Mappers.Interfaces;
using LANBERO.Subscriber.Individual.API.Providers.Services.Interfaces;
using LANBERO.Subscriber.Individual.Models;
using LANBERO.Subscriber.Individual.Models.ViewModels;
using LANBERO.Subscriber.Organisations.API.Attributes;
using LANBERO.Subscriber.Organisations.Models.Extensions;
using LANBERO.Subscriber.Organisations.Services;
using LANBERO.Subscriber.Organisations.SQL.Entities;
using LANBERO.Subscriber.UserSession;

using LANBERO.Subscriber.Individual.API.Contexts;

namespace LANBERO.Subscriber.Organisations.API.Controllers;

/// <summary>
/// These roles apply to every action here, and a caller holding any one of OWNER, USER or
/// SUBSCRIPTION passes.
/// </summary>
[Authorize(Roles = "OWNER,USER,SUBSCRIPTION")]
[ApiController]
[Route("api/organisation-user")]
public class OrganisationUserController : ControllerBase
{
    private readonly OrganisationUserService organisationUserService;
    private readonly IUserDTOConverter userDTOConverter;
    private readonly IUserMapper userMapper;
    private readonly IUserSignUpMapper userSignUpMapper;
    private readonly ISubscriberViewModelMapper subscriberViewModelMapper;
    private readonly ISubscriberViewModelConverter subscriberViewModelConverter;
    private readonly IEmailContentServiceProvider emailContentServiceProvider;


    /// <summary>
    /// Every dependency is required, because a null argument throws ArgumentNullException, so the
    /// fields are non-null once the controller exists.
    /// </summary>
    public OrganisationUserController(
        OrganisationUserService organisationUserService,
        IUserDTOConverter userDTOConverter,
        IUserMapper userMapper,
        IUserSignUpMapper userSignUpMapper,
        ISubscriberViewModelMapper subscriberViewModelMapper,
        ISubscriberViewModelConverter subscriberViewModelConverter,
        IEmailContentServiceProvider emailContentServiceProvider
    )
    {
        this.userDTOConverter = userDTOConverter ?? throw new ArgumentNullException(nameof(userDTOConverter));
        this.userMapper = userMapper ?? throw new ArgumentNullException(nameof(userMapper));
        this.userSignUpMapper = userSignUpMapper ?? throw new ArgumentNullException(nameof(userSignUpMapper));
        this.subscriberViewModelMapper = subscriberViewModelMapper ?? throw new ArgumentNullException(nameof(subscriberViewModelMapper));
        this.subscriberViewModelConverter = subscriberViewModelConverter ?? throw new ArgumentNullException(nameof(subscriberViewModelConverter));
        this.emailContentServiceProvider = emailContentServiceProvider ?? throw new ArgumentNullException(nameof(emailContentServiceProvider));
        this.organisationUserService = organisationUserService ?? throw new ArgumentNullException(nameof(organisationUserService));
    }


    [HttpGet]
    [Produces("application/json")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(404)]
    [ProducesResponseType(401)]
    public virtual async Task<IActionResult> Get([FromQuery] int? page, [FromQuery] string filter)
    {
        // The organisation comes from the session and not from the query, so listing never crosses
        // into another organisation.
        var orgId = IdentityUserSession.Context.OrganisationId();

        // A null or empty filter matches every user of the organisation; otherwise first name,
        // last name or email must contain the text. Page defaults to 1 and the size is fixed at
        // 20, so page=3 requests the third block of 20. The include loads UserAccount and
        // UserPassword, which the mapper then reads.
        var param = FetchPagedOperation<OrganisationUser>.BuildParameter(new CRUDRepositoryParameter<OrganisationUser>
        {
            Filter = x => x.OrganisationId == orgId && (string.IsNullOrEmpty(filter) || x.FirstName.Contains(filter) || x.LastName.Contains(filter) || x.Email.Contains(filter)),
            Include = x => x.Include(y => y.UserAccount).Include(y => y.UserPassword)
        }, page ?? 1, 20);

        var execOperation = await organisationUserService.GetAsync(param);
        // Each OrganisationUser in the page is turned into a view model by
        // subscriberViewModelMapper.Map before the 200 response.
        return Ok(execOperation.CloneFromList(subscriberViewModelMapper.Map));
    }

    /// <summary>
    /// Gets a user of the caller's organisation
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    [HttpGet("{id}")]
    [Produces("application/json")]
    [ProducesResponseType(200)]
    [ProducesResponseType(400)]
    [ProducesResponseType(404)]
    [ProducesResponseType(401)]
    public virtual async Task<IActionResult> Get([FromRoute] Guid id)
    {
        var orgId = IdentityUserSession.Context.OrganisationId();

        // Matching on both id and organisation means an id from another organisation finds
        // nothing, just like an unknown id.
        var get = await organisationUserService.GetAsync(x => x.Id == id && x.OrganisationId == orgId,
            include: x => x.Include(y => y.UserAccount).Include(y => y.UserPassword));
        // This always answers 200, so success or failure is carried inside the mapped result.
        return Ok(get.CloneFrom(subscriberViewModelMapper.Map));
    }

    /// <summary>
    /// Allows a moderator create a new account
    /// </summary>
    /// <param name="requestBody"></param>
    /// <returns></returns>
    [HttpPost]
    [UserLimitRequests("CREATE-USERS")]
    [Produces("application/json")]
    [Consumes("application/json")]
    [ProducesResponseType(200)]
    [ProducesResponseType(201)]
    [ProducesResponseType(204)]
    [ProducesResponseType(400)]
    [ProducesResponseType(404)]
    public async Task<IActionResult> Post([FromBody] object requestBody)
    {
        // Data is set up front so even the 400 responses below carry an AccountRegistrationResult
        // object.
        var serviceResult = new ServiceResult<AccountRegistrationResult> {
            Data = new AccountRegistrationResult()
        };
        var viewModel = this.GetModel<SubscriberViewModel>(requestBody, subscriberViewModelConverter.GetConverters());

        if(viewModel == null)
        {
            return BadRequest(serviceResult.AddError(new ServiceResultError {
                Code = "UI-Error",
                Description = "No information provided"
            }));
        }

        // The mapper decides the concrete type; only an OrganisationUser is created, and anything
        // else gets the 400 in the else branch.
        var user = subscriberViewModelMapper.Map(viewModel);

        if(user is OrganisationUser subscriber)
        {
            // The new account starts with a generated password, an 8-character salt code, password
            // and account locked, and activation off, whatever the body said.
            subscriber.UserPassword.Password = Utilities.PasswordUtility.GetSecurePasswordCode();
            subscriber.UserPassword.PasswordSalt = Utilities.OtpUtility.GetOTPCode(8);
            subscriber.UserPassword.PasswordLocked = true;
            subscriber.UserAccount.AccountActivated = false;
            subscriber.UserAccount.AccountLocked = true;
            // Clearing the navigation and taking OrganisationId from the session stops a body from
            // attaching the user to another organisation.
            subscriber.Organisation = null;
            subscriber.OrganisationId = IdentityUserSession.Context.OrganisationId();

            var execOperation = await organisationUserService.CreateAsync(subscriber);
            // CloneTo carries the operation's outcome and errors onto a result that still wraps
            // the same Data object.
            serviceResult = execOperation.CloneTo(serviceResult.Data);

            if(execOperation.Succeeded)
            {
                // user and subscriber are the same instance, so these values are what CreateAsync
                // saved. Id is the UserAccount's id, falling back to Guid.Empty. In FullName a
                // null name becomes empty, e.g. "Ann" and null give "Ann ".
                serviceResult.Data.AuthenticationCode = user?.UserAccount?.ActivationCode ?? string.Empty;
                serviceResult.Data.Result = execOperation.Succeeded;
                serviceResult.Data.Email = user?.Email ?? string.Empty;
                serviceResult.Data.FullName = user?.FirstName + " " + user?.LastName;
                serviceResult.Data.Id = user?.UserAccount?.Id ?? Guid.Empty;

                // SendEmail reads AuthenticationCode, so the email must be sent before the next
                // line clears it from the HTTP response.
                await SendEmail(serviceResult);

                serviceResult.Data.AuthenticationCode = string.Empty;
            }
        }
        else
        {
            return BadRequest(serviceResult.AddError(new ServiceResultError {
                Code = "UI-Error",
                Description = "Cannot add user without an organisation"
            }));
        }

        // A failed CreateAsync still returns 200; its errors travel in serviceResult.
        return Ok(serviceResult);
    }


    [HttpPatch("{id}")]
    public async Task<IActionResult> JsonPatch([FromRoute] Guid id, [FromBody] object requestBody)
    {
        var viewModel = this.GetModel<SubscriberViewModel>(requestBody, subscriberViewModelConverter.GetConverters());
        if(viewModel == null)
        {
            return BadRequest();
        }

        var user = subscriberViewModelMapper.Map(viewModel);
        var orgId = IdentityUserSession.Context.OrganisationId();
        // Lookup is limited to the caller's organisation, the same as the single-user Get.
        var get = await organisationUserService.GetAsync(x => x.Id == id && x.OrganisationId == orgId,
            include: x => x.Include(y => y.UserAccount).Include(y => y.UserPassword));
        if (!get.Succeeded)
        {
            // A missing user is answered with 200 and a false result, not with 404.
            return Ok(get.CloneTo(false));
        }

        // Only the five paths below are replaced, so email and password never change here. If the
        // mapped user is not an OrganisationUser, the document stays empty and PatchAsync gets no
        // operations.
        var jsonPatchDocument = new JsonPatchDocument<OrganisationUser>();
        if(user is OrganisationUser subscriber)
        {
            // DO NOT ALLOW CHANGE ON EMAIL
            jsonPatchDocument.Replace(x => x.FirstName, user.FirstName);
            jsonPatchDocument.Replace(x => x.LastName, user.LastName);
            jsonPatchDocument.Replace(x => x.UserAccount.AccountActivated, user.UserAccount.AccountActivated);
            jsonPatchDocument.Replace(x => x.UserAccount.AccountLocked, user.UserAccount.AccountLocked);
            jsonPatchDocument.Replace(x => x.UserPassword.PasswordLocked, user.UserPassword.PasswordLocked);
            // DO NOT UPDATE THE PASSWORD FROM HERE
        }

        // The patch is applied to the loaded entity get.Data, not to the mapped body, so fields
        // outside the document keep their stored values.
        var patch = await organisationUserService.PatchAsync(get.Data, jsonPatchDocument);
        return Ok(patch);
    }

    private async Task SendEmail(
        ServiceResult<AccountRegistrationResult> result
    )
    {
        // The pattern also rejects a null result or null Data, so mail goes out only for a
        // registration marked successful.
        if(result?.Data is AccountRegistrationResult { Result: true } emailResult)
        {
            var emailHandler = emailContentServiceProvider.GetEmailContentHandler();
            // AuthCode is read from the result at call time, which is why Post clears it only
            // after this await.
            await emailHandler.Execute(new EmailProviderContext {
                Email = emailResult.Email,
                FullName = emailResult.FullName,
                Subject = "Welcome. Your account activation link.",
                EmailContentContext = new AccountCreatedContext {
                    AuthCode = result.Data.AuthenticationCode
                },
                EmailContentType = EmailContentType.NewUserAccount
            });
        }
    }
}
