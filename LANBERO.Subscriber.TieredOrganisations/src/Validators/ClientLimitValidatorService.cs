using Data.SQL.Service;
using Microsoft.AspNetCore.Http;
using LANBERO.Subscriber.Individual.API.Validators;
using LANBERO.Subscriber.Organisations.Models.Extensions;
using LANBERO.Subscriber.TieredOrganisations.Attributes;
using LANBERO.Subscriber.TieredOrganisations.SQL.Entities;
using LANBERO.Subscriber.UserSession;
using LANBERO.Subscriptions.Plans.Contexts;
using LANBERO.Subscriptions.Plans.Providers.Services.Interfaces;
using LANBERO.Subscriptions.Plans.Services;

namespace LANBERO.Subscriber.TieredOrganisations.Validators;

/// <summary>
/// An implemetation of <see cref="LimitValidataion"/> for total number of client allowed
/// </summary>
public class ClientLimitValidatorService : LimitValidataion
{
	/// <summary>
	/// Counts the client organisations whose parent is the current organisation.
	/// </summary>
	private readonly RepositoryBase<NTierOrganisation> clientRepsository;
	private readonly FeatureService featureService;
	private readonly IBillingServiceProvider billingServiceProvider;

	/// <summary>
	/// Creates an instance of <see cref="ClientLimitValidatorService"/>
	/// </summary>
	/// <param name="clientRepsository"></param>
	/// <param name="featureService"></param>
	/// <param name="billingServiceProvider"></param>
	public ClientLimitValidatorService(RepositoryBase<NTierOrganisation> clientRepsository,
		FeatureService featureService, IBillingServiceProvider billingServiceProvider)
	{
		this.clientRepsository = clientRepsository ?? throw new ArgumentNullException(nameof(clientRepsository));
		this.featureService = featureService ?? throw new ArgumentNullException(nameof(featureService));
		this.billingServiceProvider = billingServiceProvider ?? throw new ArgumentNullException(nameof(billingServiceProvider));
	}

	/// <summary>
	/// Acquires lease to the Feature service
	/// </summary>
	/// <param name="context"></param>
	/// <returns>True is resource is available</returns>
	public async override Task<bool> AcquireLease(HttpContext context)
	{
		var resource = GetResource(context);
		// Billing is looked up before anything else; if it fails the lease is refused and no
		// client count is made.
		var userSubscription = await billingServiceProvider.GetForUpdate();

		if (!userSubscription.Succeeded)
		{
			return false;
		}

		var organisationId = IdentityUserSession.Context.OrganisationId();
		// The count is the number of clients that exist before this request, not including the one
		// being added.
		var totalClients = await clientRepsository.GetCount(x => x.ParentCompanyId == organisationId);

		// The plan from the subscription decides whether CurrentCount is still under the limit for
		// this resource, e.g. five existing clients against a plan allowing five.
		return await featureService.VerifyAccess(new ResourceLimitLeaseContext()
		{
			PlanId = userSubscription.Data!.PlanId,
			Resource = resource,
			CurrentCount = totalClients
		});
	}

	/// <summary>
	/// Validates that <see cref="ClientLimitRequests"/> is on the current request
	/// </summary>
	/// <param name="context"></param>
	/// <returns>True is validation passes</returns>
	public override bool HasAttribute(HttpContext context)
	{
		var endpoint = context.GetEndpoint();
		// Only endpoints marked with ClientLimitRequests take part in the client limit check.
		var testAttribute = endpoint?.Metadata.GetMetadata<ClientLimitRequests>();

		return testAttribute != null;
	}

	/// <summary>
	/// Returns the resource type from the current <see cref="Microsoft.AspNetCore.Http.HttpContext"/>
	/// </summary>
	/// <param name="context"></param>
	/// <returns>Resource type</returns>
	protected override string GetResource(HttpContext context)
	{
		var endpoint = context.GetEndpoint();
		var testAttribute = endpoint?.Metadata.GetMetadata<ClientLimitRequests>();
		var resource = testAttribute?.GetResource();

		// With no attribute or no resource name, an empty string is passed on instead of null.
		return resource ?? string.Empty;
	}

	/// <summary>
	/// Should verify if user is limited
	/// </summary>
	/// <param name="context"></param>
	/// <returns></returns>
	protected override bool VerifyLimit(HttpContext context)
	{
		// Always passes, so only AcquireLease restricts the request.
		return true;
	}
}
