/*
 * Serves the api/clients endpoints, which read, list, create and update client organisations:
 * NTierOrganisation rows with a parent company, each with a management team and an admin user.
 * Every read, the resend and the update first build a filter expression and pass it through
 * GetOrganisationExpression. For callers not in the OWNER role, that method narrows the filter to
 * clients linked to the caller's own organisation, which it loads from the session's organisation
 * id. Creation maps the request to a user, then runs AllowCreatingClient and copies the caller's
 * asset manager/controller links onto the new client. It then stores the admin user with a
 * generated, locked password and emails the activation code through SendEmail.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.AspNetCore.Mvc;
using Microsoft.EntityFrameworkCore;
using Data.SQL.Client.Operations;
using DataContext.Shared.Library.CRUD;
using DataContext.Shared.Library.Extensions;
using LANBERO.Subscriber.Individual.API;
using LANBERO.Subscriber.Individual.API.Extensions;
using LANBERO.Subscriber.Individual.API.Providers.Converters.Interfaces;
using LANBERO.Subscriber.Individual.API.Providers.Mappers.Interfaces;
using LANBERO.Subscriber.Individual.API.Providers.Services.Interfaces;
using LANBERO.Subscriber.Individual.Models;
using LANBERO.Subscriber.Individual.Models.ViewModels;
using LANBERO.Subscriber.Individual.SQL.Entities;
using LANBERO.Subscriber.Organisations.Models.Extensions;
using LANBERO.Subscriber.Organisations.Services;
using LANBERO.Subscriber.Organisations.SQL.Entities;
using LANBERO.Subscriber.TieredOrganisations.Attributes;
using LANBERO.Subscriber.TieredOrganisations.Enums;
using LANBERO.Subscriber.TieredOrganisations.Providers.Mappers.Interfaces;
using LANBERO.Subscriber.TieredOrganisations.Services;
using LANBERO.Subscriber.TieredOrganisations.SQL.Entities;
using LANBERO.Subscriber.UserSession;

namespace LANBERO.Subscriber.TieredOrganisations.Controllers
{
    /// <summary>
    /// Any one of these three roles grants access. Only OWNER removes the per-organisation scoping
    /// applied in GetOrganisationExpression and the parent and link assignments in Post.
    /// </summary>
    [Authorize(Roles = "OWNER,CLIENT,SUBSCRIPTION")]
    [ApiController]
    [Route("api/clients")]
    public class ClientsController : ControllerBase
    {
        /// <summary>
        /// Loads the caller's own organisation by the session's organisation id, for scoping and
        /// for the email subject prefix.
        /// </summary>
        private readonly OrganisationService organisationService;
        /// <summary>
        /// Queries client organisations, with the management team, admin user, account and password
        /// included as each endpoint needs.
        /// </summary>
        private readonly NTierOrganisationService nTierOrganisationService;
        /// <summary>
        /// Creates, reads and patches admin users. It also supplies the organisation DbSet used for
        /// the count join in JoinContext.
        /// </summary>
        private readonly NTierOrganisationUserService userService;

        /// <summary>
        /// Supplies the JSON converters that GetModel uses to turn a raw request body into a
        /// SubscriberViewModel.
        /// </summary>
        private readonly ISubscriberViewModelConverter subscriberViewModelConverter;
        private readonly ISubscriberViewModelMapper subscriberViewModelMapper;
        private readonly IClientViewModelMapper clientViewModelMapper;
        private readonly IUserDTOConverter userDTOConverter;
        private readonly IClientSignUpMapper userSignUpMapper;
        /// <summary>
        /// Gives the handler that builds and sends the activation email in SendEmail.
        /// </summary>
        private readonly IEmailContentServiceProvider emailContentServiceProvider;

        public ClientsController(
            OrganisationService organisationService, 
            NTierOrganisationService nTierOrganisationService,
            NTierOrganisationUserService userService,
            ISubscriberViewModelConverter subscriberViewModelConverter,
            ISubscriberViewModelMapper subscriberViewModelMapper,
            IClientViewModelMapper clientViewModelMapper,
            IUserDTOConverter userDTOConverter,
            IClientSignUpMapper userSignUpMapper,
            IEmailContentServiceProvider emailContentServiceProvider)
        {
            // Every dependency is required, and a null one throws ArgumentNullException when the
            // controller is constructed.
            this.organisationService = organisationService ?? throw new ArgumentNullException(nameof(organisationService));
            this.nTierOrganisationService = nTierOrganisationService ?? throw new ArgumentNullException(nameof(nTierOrganisationService));
            this.userService = userService ?? throw new ArgumentNullException(nameof(userService));
            this.subscriberViewModelConverter = subscriberViewModelConverter ?? throw new ArgumentNullException(nameof(subscriberViewModelConverter));
            this.subscriberViewModelMapper = subscriberViewModelMapper ?? throw new ArgumentNullException(nameof(subscriberViewModelMapper));
            this.clientViewModelMapper = clientViewModelMapper ?? throw new ArgumentNullException(nameof(clientViewModelMapper));
            this.userDTOConverter = userDTOConverter ?? throw new ArgumentNullException(nameof(userDTOConverter));
            this.userSignUpMapper = userSignUpMapper ?? throw new ArgumentNullException(nameof(userSignUpMapper));
            this.emailContentServiceProvider = emailContentServiceProvider ?? throw new ArgumentNullException(nameof(emailContentServiceProvider));
        }

        /// <summary>
        /// Get client account
        /// </summary>
        /// <param name="id">The id of the client account</param>
        [HttpGet("{id}")]
        [Produces("application/json")]
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [ProducesResponseType(404)]
        [ProducesResponseType(401)]
        public virtual async Task<IActionResult> Get([FromRoute]Guid id)
        {
            // Any exception, including one from scoping or mapping, becomes a 400 whose body holds
            // the message and Success = false.
            try
            {
                // The ParentCompanyId check keeps top-level organisations out, so only clients can
                // be fetched by id.
                Expression<Func<NTierOrganisation, bool>> getFilter = x => x.Id == id && x.ParentCompanyId != null;

                // Scoping has to be applied before the query. Otherwise a non-owner could read any
                // client by guessing its id.
                getFilter = await GetOrganisationExpression(getFilter);

                // The admin user, its account and its password are included because the client
                // view mapper reads from them.
                var result = await nTierOrganisationService.GetAsync(getFilter, x => 
                    x.Include(y => y.ManagementTeam.AdminUser)
                    .Include(y => y.ManagementTeam.AdminUser.UserAccount)
                    .Include(y => y.ManagementTeam.AdminUser.UserPassword));

                // The mapped view model is handed to CloneTo on the service result, and that
                // object is the response body.
                return Ok(result.CloneTo(clientViewModelMapper.Map(result.Data)));
            }
            catch (Exception e)
            {
                return BadRequest(new { e.Message, Success = false });
            }
        }

        /// <summary>Get accounts</summary>
        /// <param name="page">The page number to return, 20 accounts per page. Defaults to 1</param>
        [HttpGet()]
        [Produces("application/json")]
        [ProducesResponseType(200)]
        [ProducesResponseType(400)]
        [ProducesResponseType(404)]
        [ProducesResponseType(401)]
        public virtual async Task<IActionResult> Get([FromQuery] int? page, [FromQuery] string filter)
        {
            // As with the single-item Get, any exception returns 400 with the message and Success
            // = false.
            try
            {
                // A null or empty filter matches every client. Otherwise a client matches when its
                // name, or its admin's first name, last name or email, contains the text. For
                // example, filter "ann" matches an admin named Anna.
                var organisationFilter = (Expression<Func<NTierOrganisation, bool>>)(x => x.ParentCompanyId != null && (string.IsNullOrEmpty(filter) || x.Name.Contains(filter)
                    || x.ManagementTeam.AdminUser.FirstName.Contains(filter) || x.ManagementTeam.AdminUser.LastName.Contains(filter) || x.ManagementTeam.AdminUser.Email.Contains(filter)));

                // Scoping is added after the text filter, so the text search can never widen what
                // a non-owner sees.
                organisationFilter = await GetOrganisationExpression(organisationFilter);

                // A missing page means page 1, and the page size is fixed at 20. Page 3 therefore
                // asks for the third block of 20 clients.
                var result = await nTierOrganisationService.GetAsync(
                                                                FetchPagedOperation<NTierOrganisation>.BuildParameter(
                                                                   new CRUDRepositoryParameter<NTierOrganisation>()
                                                                   {
                                                                        Filter = organisationFilter,
                                                                        Include = x => x
                                                                        .Include(y => y.ParentCompany)
                                                                        .Include(y => y.ManagementTeam.AdminUser)
                                                                        .Include(y => y.ManagementTeam.AdminUser.UserAccount)
                                                                        .Include(y => y.ManagementTeam.AdminUser.UserPassword),
                                                                        JoinContext = JoinContext()
                                                                   }, page ?? 1, 20));

                // Each client in the page is mapped separately through the client view mapper.
                return Ok(result.CloneFromList(clientViewModelMapper.Map));
            }
            catch (Exception e)
            {
                return BadRequest(new { e.Message, Success = false });
            }
        }

        /// <summary>Resend the account activation email</summary>
        /// <param name="requestBody">The client account to resend the activation email for</param>
        /// <response code="200">OK</response>
        /// <response code="400">Bad request</response>
        [HttpPost("resend-email")]
        [Produces("application/json")]
        [Consumes("application/json")]
        [ProducesResponseType(200)]
        [ProducesResponseType(204)]
        [ProducesResponseType(400)]
        [ProducesResponseType(404)]
        public async Task<IActionResult> PostResendEmail([FromBody] object requestBody)
        {
            // The body is accepted as a plain object and converted here, so a body that doesn't
            // fit the view model surfaces through GetModel.
            var model = this.GetModel<SubscriberViewModel>(requestBody, subscriberViewModelConverter.GetConverters());

            // The same client and scope rules as Get apply, so a caller can only resend email for
            // a client it could read.
            Expression<Func<NTierOrganisation, bool>> by = x => x.Id == model.Id && x.ParentCompanyId != null;
            by = await GetOrganisationExpression(by);

            var nTierOrg = await nTierOrganisationService.GetAsync(by, x => x.Include(y => y.ManagementTeam.AdminUser)
                    .Include(y => y.ManagementTeam.AdminUser.UserAccount)
                    .Include(y => y.ManagementTeam.AdminUser.UserPassword));

            // A missing client or a failed lookup returns 400 with Data = false. This covers both
            // an id that does not exist and one outside the caller's scope.
            if (nTierOrg?.Data == null || !nTierOrg.Succeeded)
            {
                return BadRequest(new ServiceUtility.Models.ServiceResult<bool>()
                {
                    Data = false,
                    Succeeded = false
                });
            }

            // The email data comes from the stored admin user, so the existing activation code is
            // resent rather than a new one being issued.
            var accountRegItem = new ServiceUtility.Models.ServiceResult<AccountRegistrationResult>()
            {
                Data = new AccountRegistrationResult()
                {
                    Email = nTierOrg.Data.ManagementTeam.AdminUser.Email,
                    AuthenticationCode = nTierOrg.Data.ManagementTeam.AdminUser.UserAccount.ActivationCode,
                    Id = nTierOrg.Data.ManagementTeam.AdminUser.UserAccount.Id,
                    FullName = nTierOrg.Data.ManagementTeam.AdminUser.FirstName + " " + nTierOrg.Data.ManagementTeam.AdminUser.LastName,
                    Result = true
                }
            };

            // The subject is prefixed with the caller's organisation name and ": ", for owners as
            // well. Post, by contrast, leaves the prefix empty for owners.
            var organisation = await organisationService.GetAsync(IdentityUserSession.Context.OrganisationId());

            await SendEmail(accountRegItem, organisation.Data.Name + ": ");

            return Ok(new ServiceUtility.Models.ServiceResult<bool>()
            {
                Data = true,
                Succeeded = true
            });
        }

        /// <summary>Create new account</summary>
        /// <param name="requestBody">The client account to create</param>
        /// <response code="200">OK</response>
        /// <response code="400">Bad request</response>
        [HttpPost()]
        [ClientLimitRequests("CREATE-CLIENTS")]
        [Produces("application/json")]
        [Consumes("application/json")]
        [ProducesResponseType(200)]
        [ProducesResponseType(201)]
        [ProducesResponseType(204)]
        [ProducesResponseType(400)]
        [ProducesResponseType(404)]
        public async Task<IActionResult> Post([FromBody] object requestBody)
        {
            // The result starts with an empty registration record whose Id is Guid.Empty. If no
            // user is created, this is the value checked at the end.
            var result = new ServiceUtility.Models.ServiceResult<AccountRegistrationResult>() { Data = new AccountRegistrationResult() };
            var model = this.GetModel<SubscriberViewModel>(requestBody, subscriberViewModelConverter.GetConverters());

            if (model == null)
            {
                // A model that GetModel could not build returns 400 with a "No information
                // provided" error.
                IdentityUserSession.Context.OrganisationId();

                return BadRequest(result.AddError(new ServiceUtility.Models.ServiceResultError() 
                { 
                    Code = "UI-Error", 
                    Description = "No information provided"
                }));
            }

            // The mapped user must be an OrganisationUser, because the client organisation is
            // taken from its Organisation property.
            var user = subscriberViewModelMapper.Map(model);

            if (user is OrganisationUser organisationUser)
            {
                // AllowCreatingClient returns the organisation as an NTierOrganisation and may
                // reject it based on its subscriber type and the caller's role.
                var allowSaveOrg = AllowCreatingClient(organisationUser.Organisation);

                if (!allowSaveOrg.Succeeded)
                {
                    return BadRequest(allowSaveOrg.CloneTo(false));
                }

                var clientOrganisation = allowSaveOrg.Data;

                // The admin user is the account that gets created and emailed, so a client without
                // a management team or admin user returns 404.
                if (clientOrganisation.ManagementTeam == null || clientOrganisation.ManagementTeam.AdminUser == null)
                {
                    allowSaveOrg.Errors.Add(new ServiceUtility.Models.ServiceResultError()
                    {
                        Code = "UI-Error",
                        Description = "Unable to create client."
                    });

                    return NotFound(allowSaveOrg.CloneTo(false));
                }

                // These back-references point the team and the admin user at the client
                // organisation. The user created below is therefore tied to that client.
                clientOrganisation.ManagementTeam.Organisation = clientOrganisation;
                clientOrganisation.ManagementTeam.AdminUser.Organisation = clientOrganisation;

                string organisationName = "";

                // Owners skip this block. Their client keeps whatever parent and asset links the
                // mapper set, and their email has no name prefix.
                if (!User.IsInRole("OWNER"))
                {
                    // If the caller's organisation cannot be loaded, or is not an
                    // NTierOrganisation, the request returns 404 with "Unknown account".
                    var currentOrg = await organisationService.GetAsync(IdentityUserSession.Context.OrganisationId());

                    if (!currentOrg.Succeeded)
                    {
                        currentOrg.Errors.Add(new ServiceUtility.Models.ServiceResultError()
                        {
                            Code = "UI-Error",
                            Description = "Unknown account"
                        });

                        return NotFound(currentOrg.CloneTo(false));
                    }

                    if (currentOrg.Data is NTierOrganisation organisation)
                    {
                        // HasFlag is used, so a caller whose type includes the AssetManager bit
                        // makes itself the client's manager. The client then inherits the caller's
                        // controller. For example, a manager linked to controller C creates a
                        // client with manager = caller and controller = C.
                        if (organisation.SubscriberTypeId.HasFlag(OrganisationTypeId.AssetManager))
                        {
                            clientOrganisation.AssetControllerId = organisation.AssetControllerId;
                            clientOrganisation.AssetManagerId = organisation.Id;
                        }

                        // A caller that also has the AssetController flag becomes the controller,
                        // but only if the inherited controller id is still empty.
                        if (!clientOrganisation.AssetControllerId.HasValue
                            && organisation.SubscriberTypeId.HasFlag(OrganisationTypeId.AssetController))
                        {
                            clientOrganisation.AssetControllerId = organisation.Id;
                        }

                        // The caller always becomes the parent company, which makes the new
                        // organisation count as a client for the ParentCompanyId filters.
                        clientOrganisation.ParentCompanyId = IdentityUserSession.Context.OrganisationId();
                    }
                    else
                    {
                        currentOrg.Errors.Add(new ServiceUtility.Models.ServiceResultError()
                        {
                            Code = "UI-Error",
                            Description = "Unknown account"
                        });
                        return NotFound(currentOrg.CloneTo(false));
                    }

                    
                    // The caller's name is stored so that the welcome email subject reads like
                    // "Name: Welcome...".
                    organisationName = currentOrg.Data.Name + ": ";
                }

                // This replaces any password from the mapper with a generated one and an
                // 8-character salt, and marks it locked.
                clientOrganisation.ManagementTeam.AdminUser.UserPassword = new UserPassword()
                {
                    Password = Utilities.PasswordUtility.GetSecurePasswordCode(),
                    PasswordSalt = Utilities.OtpUtility.GetOTPCode(8),
                    PasswordLocked = true
                };

                // The user is created only when the admin is an NTierOrganisationUser. Otherwise
                // the result keeps its empty data.
                if (clientOrganisation.ManagementTeam.AdminUser is NTierOrganisationUser nTierOrganisationUser)
                {
                    var serviceUser = await userService.CreateAsync(nTierOrganisationUser);

                    // The creation result replaces the local one and keeps the same registration
                    // record, so the fields set below land in the returned data.
                    result = serviceUser.CloneTo(result.Data);

                    if (serviceUser.Succeeded)
                    {
                        // These values come from the mapped user object. A missing account yields
                        // an empty code and Guid.Empty, and missing names leave a lone space.
                        result.Data.AuthenticationCode = user?.UserAccount?.ActivationCode ?? string.Empty;
                        result.Data.Result = serviceUser.Succeeded;
                        result.Data.Email = user?.Email ?? string.Empty;
                        result.Data.FullName = $"{user?.FirstName} {user?.LastName}";
                        result.Data.Id = user?.UserAccount?.Id ?? Guid.Empty;

                        // The email goes out only after a successful creation. SendEmail also
                        // skips when Result is false.
                        await SendEmail(result, organisationName);
                    }
                }
            }
            else
            {
                // A mapped user that is not an OrganisationUser returns 400, since a client cannot
                // exist without an organisation.
                return BadRequest(result.AddError(new ServiceUtility.Models.ServiceResultError()
                {
                    Code = "UI-Error",
                    Description = "Cannot add user without an organisation"
                }));
            }

            // A succeeded result with Guid.Empty as its Id gets 204 instead of 200 with a body.
            if (result.Succeeded && result.Data.Id == Guid.Empty)
            {
                return NoContent();
            }

            return Ok(result);
        }

        /// <summary>
        /// Update account
        /// </summary>
        /// <param name="id">The id of the account</param>
        /// <param name="requestBody">The information to update</param>
        [HttpPatch("{id}")]
        public async Task<IActionResult> JsonPatch([FromRoute] Guid id, [FromBody] object requestBody)
        {
            // The route id names the client organisation, but what gets patched is that client's
            // admin user.
            var model = this.GetModel<SubscriberViewModel>(requestBody, subscriberViewModelConverter.GetConverters());

            if (model == null)
            {
                // An unreadable body returns a bare 400.
                return BadRequest();
            }

            var user = subscriberViewModelMapper.Map(model);

            // The same scope rules as Get apply, so a client outside the caller's scope looks the
            // same as one that does not exist.
            Expression<Func<NTierOrganisation, bool>> by = x => x.ParentCompanyId != null &&  x.Id == id;
            by = await GetOrganisationExpression(by);

            var nTierOrg = await nTierOrganisationService.GetAsync(by, x => x.Include(y => y.ManagementTeam.AdminUser.UserAccount)
                .Include(y => y.ManagementTeam.AdminUser.UserPassword));

            // A missing or out-of-scope client returns a bare 400.
            if (nTierOrg.Data == null)
            {
                return BadRequest();
            }

            // The admin user is reloaded through the user service with its account and password,
            // so PatchAsync receives an entity from that service.
            var adminId = nTierOrg.Data.ManagementTeam.AdminUserId;

            var nTierOrgUser = await userService.GetAsync(x => x.Id == adminId, x => x.Include(y => y.UserAccount).Include(y => y.UserPassword));

            // If the mapped user is not an NTierOrganisationUser, this patch document stays empty.
            var userUpdateParam = new JsonPatchDocument<NTierOrganisationUser>();
            
            if(user is NTierOrganisationUser nTierOrganisationUser)
            {
                // Only these fields are replaced, with values from the mapped request. Other
                // fields in the body are ignored.
                userUpdateParam.Replace(x => x.FirstName, user.FirstName);
                userUpdateParam.Replace(x => x.LastName, user.LastName);

                userUpdateParam.Replace(x => x.UserAccount.AccountActivated, user.UserAccount.AccountActivated);
                userUpdateParam.Replace(x => x.UserAccount.AccountLocked, user.UserAccount.AccountLocked);

                userUpdateParam.Replace(x => x.UserPassword.PasswordLocked, user.UserPassword.PasswordLocked);

                // Organisation fields are reached through the user's Organisation path. The casts
                // let the patch path reach properties that exist only on NTierOrganisation.
                userUpdateParam.Replace(x => x.Organisation.Name, nTierOrganisationUser.Organisation.Name);
                userUpdateParam.Replace(x => ((NTierOrganisation)x.Organisation).ExternalUserId, ((NTierOrganisation)nTierOrganisationUser.Organisation).ExternalUserId);
                userUpdateParam.Replace(x => ((NTierOrganisation)x.Organisation).SubscriberTypeId, ((NTierOrganisation)nTierOrganisationUser.Organisation).SubscriberTypeId);
            }

            // The patch result is returned with 200 whatever its outcome.
            var result = await userService.PatchAsync(nTierOrgUser.Data, userUpdateParam);

            return Ok(result);
        }

        /// <summary>
        /// Returns the filter unchanged for owners. For everyone else it either adds a link
        /// condition through Merge or replaces the filter with one that matches nothing.
        /// </summary>
        private async Task<Expression<Func<NTierOrganisation,bool>>> GetOrganisationExpression(Expression<Func<NTierOrganisation, bool>> organisationFilter)
        {
            // Every non-owner role goes through this scoping, including callers whose session
            // organisation cannot be loaded.
            if (!User.IsInRole("OWNER"))
            {
                var currentOrganisation = await organisationService.GetAsync(IdentityUserSession.Context.OrganisationId());

                if (!currentOrganisation.Succeeded)
                {
                    currentOrganisation.Errors.Add(new ServiceUtility.Models.ServiceResultError()
                    {
                        Code = "UI-Error",
                        Description = "Unknown account"
                    });

                    // A failed lookup of the caller's organisation yields a filter that matches
                    // nothing, so the caller sees empty or missing results instead of an error.
                    return x => false;
                }

                if (currentOrganisation.Data is NTierOrganisation nTierOrganisation)
                {
                    // This switch compares exact values, unlike the HasFlag checks in Post. Any
                    // subscriber type not listed here falls to the default and sees no clients.
                    switch (nTierOrganisation.SubscriberTypeId)
                    {
                        // Manager-type callers see only clients whose AssetManagerId is their own
                        // organisation id.
                        case OrganisationTypeId.AssetManager:
                        case OrganisationTypeId.ManagerOwner:
                            organisationFilter = organisationFilter
                                .Merge(x =>
                            x.AssetManagerId == currentOrganisation.Data.Id);
                            break;
                        // Controller-type callers see only clients whose AssetControllerId is
                        // their own organisation id.
                        case OrganisationTypeId.AssetController:
                        case OrganisationTypeId.ControllerOwner:
                        case OrganisationTypeId.ControllerManager:
                            organisationFilter = organisationFilter.Merge(x =>
                                x.AssetControllerId == currentOrganisation.Data.Id);
                            break;
                        default:
                            organisationFilter = x => false;
                            break;
                    }
                }
                else
                {
                    // A caller whose organisation is not an NTierOrganisation sees no clients.
                    organisationFilter = x => false;
                }
            }

            return organisationFilter;
        }

        /// <summary>
        /// Decides whether the caller may create the requested client organisation, and returns it
        /// as data when allowed.
        /// </summary>
        private ServiceUtility.Models.ServiceResult<NTierOrganisation> AllowCreatingClient(Organisation organisation)
        {
            var result = new ServiceUtility.Models.ServiceResult<NTierOrganisation>();

            // A null organisation returns a fresh result without data.
            if (organisation == null)
            {
                return result;
            }

            if (organisation is NTierOrganisation userOrganisation)
            {
                //Return result if user is owner.
                if (User.IsInRole("OWNER"))
                {
                    result.SetData(userOrganisation, true);
                    return result;
                }

                // Data and success are set first, and the checks below can then turn success back
                // to false.
                result.SetData(userOrganisation, true);

                // Only data managers and data controllers are checked further. Any other non-owner
                // passes with the organisation unchanged.
                if (IdentityUserSession.Context.IsDataManager() 
                    || IdentityUserSession.Context.IsDataController())
                {
                    // The caller becomes the parent here as well. Post sets the same value again
                    // for non-owners.
                    userOrganisation.ParentCompanyId = IdentityUserSession.Context.OrganisationId();

                    switch (userOrganisation.SubscriberTypeId)
                    {
                        // Manager-type clients may be created only by a data controller. A data
                        // manager gets "Cannot add asset manager profiles."
                        case OrganisationTypeId.AssetManager:
                        case OrganisationTypeId.ManagerOwner:
                            if (IdentityUserSession.Context.IsDataController())
                            {
                                break;
                            }

                            result.Errors.Add(new ServiceUtility.Models.ServiceResultError()
                            {
                                Code = "UI-Error",
                                Description = "Cannot add asset manager profiles."
                            });

                            result.Succeeded = false;

                            break;
                        // Controller-type clients are refused for both data managers and data
                        // controllers.
                        case OrganisationTypeId.AssetController:
                        case OrganisationTypeId.ControllerOwner:
                        case OrganisationTypeId.ControllerManager:
                            result.Errors.Add(new ServiceUtility.Models.ServiceResultError()
                            {
                                Code = "UI-Error",
                                Description = "Cannot add the selected profile."
                            });
                            result.Succeeded = false;

                            break;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Sends the new-account email with the activation code. It does nothing when there is no
        /// data or when Result is false.
        /// </summary>
        private async Task SendEmail(ServiceUtility.Models.ServiceResult<AccountRegistrationResult> result, string organisationName)
        {
            if (result?.Data == null || !result.Data.Result)
            {
                return;
            }

            await emailContentServiceProvider.GetEmailContentHandler().Execute(new Individual.API.Contexts.EmailProviderContext()
            {
                Email = result.Data.Email,
                FullName = result.Data.FullName,
                Subject = $"{organisationName}Welcome. Your account activation link.",
                EmailContentContext = new Individual.API.Contexts.AccountCreatedContext()
                {
                    AuthCode = result.Data.AuthenticationCode
                },
                EmailContentType = Individual.API.Contexts.EmailContentType.NewUserAccount
            });
        }

        /// <summary>
        /// Builds the join that adds ClientCount and UsersCount to each listed client, matching
        /// each row to a count projection by Id.
        /// </summary>
        private JoinContextBase<NTierOrganisation> JoinContext()
        {
            // Copies only the two counts from the projection onto the loaded entity, so the
            // included navigation data on the entity is kept.
            Func<NTierOrganisation, NTierOrganisation, NTierOrganisation> _childCount = (NTierOrganisation output, NTierOrganisation input) =>
            {
                output.ClientCount = input.ClientCount;
                output.UsersCount = input.UsersCount;
                return output;
            };

            return new global::DataContext.EF.Library.Models.JoinContext<NTierOrganisation, NTierOrganisation, Guid, NTierOrganisation>
            {
                OuterSelector = (x) => x.Id,
                InnerSelector = (x) => x.Id,
                ResultSelector = (x, h) => _childCount(x, h),
                InnerList = userService.GetDbSet<NTierOrganisation>().Select(c => new NTierOrganisation { Id = c.Id, ClientCount = c.SubOrganisations.Count(), UsersCount = c.Users.Count()}),
                Joinselector = (x) => x
            };
        }
    }
}
