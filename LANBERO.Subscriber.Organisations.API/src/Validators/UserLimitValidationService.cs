/*
 * Enforces the plan limit on the number of users an organisation may have, for endpoints marked
 * with UserLimitRequests. The resource name comes from that endpoint metadata. AcquireLease loads
 * the organisation's active contract through the billing provider, counts the organisation's users
 * and asks the feature service whether the plan allows that count for the resource. A missing
 * contract denies the request, and VerifyLimit always passes.
 */
using ServiceUtility.Models;
using LANBERO.Subscriber.Individual.API.Validators;
using LANBERO.Subscriber.Organisations.API.Attributes;
using LANBERO.Subscriber.Organisations.Models.Extensions;
using LANBERO.Subscriber.Organisations.Services;
using LANBERO.Subscriber.Organisations.SQL.Entities;
using LANBERO.Subscriber.UserSession;
using LANBERO.Subscriptions.Plans.Contexts;
using LANBERO.Subscriptions.Plans.Providers.Services.Interfaces;
using LANBERO.Subscriptions.Plans.Services;
using LANBERO.Subscriptions.Plans.SQL.Entities;

namespace LANBERO.Subscriber.Organisations.API.Validators
{
    public class UserLimitValidationService : LimitValidataion
    {
        private readonly OrganisationUserService organisationUserService;
        private readonly FeatureService featureService;
        private readonly IBillingServiceProvider billingServiceProvider;

        public UserLimitValidationService(OrganisationUserService organisationUserService, FeatureService featureService, IBillingServiceProvider billingServiceProvider)
        {
            this.organisationUserService = organisationUserService ?? throw new ArgumentNullException(nameof(organisationUserService));
            this.featureService = featureService ?? throw new ArgumentNullException(nameof(featureService));
            this.billingServiceProvider = billingServiceProvider ?? throw new ArgumentNullException(nameof(billingServiceProvider));
        }

        /// <summary>
        /// The contract is fetched before the count so that a failed fetch returns early and the
        /// count query never runs.
        /// </summary>
        public override async Task<bool> AcquireLease(HttpContext context)
        {
            var resource = GetResource(context);

            var userSubscription = await billingServiceProvider.GetForUpdate();
            
            // When no contract that is neither Canceled nor Expired is found, the fetch does not
            // succeed, and the lease is refused.
            if (!userSubscription.Succeeded)
            {
                return false;
            }

            var organisationId = IdentityUserSession.Context.OrganisationId();

            // Counts every user of the organisation, with no further filter on the user records.
            var currentRecordCount = await organisationUserService.GetCount(x => x.OrganisationId == organisationId);

            // The plan decides the outcome: the feature service receives the plan id of the
            // contract, the resource and the current count.
            return await featureService.VerifyAccess(new ResourceLimitLeaseContext()
            {
                PlanId = userSubscription.Data.PlanId,
                Resource = resource,
                CurrentCount = currentRecordCount
            });
        }

        /// <summary>
        /// This override does no check of its own, so the whole decision rests on AcquireLease.
        /// </summary>
        protected override bool VerifyLimit(HttpContext context)
        {
            return true;
        }

        public override bool HasAttribute(HttpContext context)
        {
            // Returns false when no endpoint is resolved for the request or the endpoint lacks the
            // attribute.
            return context.GetEndpoint()?.Metadata.GetMetadata<UserLimitRequests>() != null;
        }

        protected override string GetResource(HttpContext context)
        {
            // Falls back to an empty string when there is no endpoint, no attribute or no resource
            // value.
            return context.GetEndpoint()?.Metadata.GetMetadata<UserLimitRequests>()?.GetResource() ?? string.Empty;
        }
    }
}
