// Stand-in for the LANBERO.Subscriptions.Plans library (not served by any registry): a plan's feature limits and the check of a resource against them.
using Data.SQL.Service;
using DataContext.EF.Library;
using DataContext.EF.Library.Interfaces;
using LANBERO.Subscriptions.Plans.Contexts;
using LANBERO.Subscriptions.Plans.SQL.Entities;
using Microsoft.EntityFrameworkCore;

namespace LANBERO.Subscriptions.Plans.Services;

public class FeatureService : ServiceComponent<PlanFeature>
{
    public FeatureService(IUnitOfWork<EntityDatabaseContext> unitOfWork) : base(unitOfWork) { }

    /// <summary>
    /// True when the plan has a limit for the resource and CurrentCount is below it; a plan with no
    /// limit for the resource refuses.
    /// </summary>
    public async Task<bool> VerifyAccess(ResourceLimitLeaseContext context)
    {
        if (context == null || string.IsNullOrWhiteSpace(context.Resource))
        {
            return false;
        }

        return await GetDbSet<PlanFeature>()
            .AnyAsync(x => x.PlanId == context.PlanId && x.Resource == context.Resource && x.Limit > context.CurrentCount);
    }
}
