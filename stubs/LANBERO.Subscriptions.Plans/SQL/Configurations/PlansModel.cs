// Stand-in for the LANBERO.Subscriptions.Plans library (not served by any registry): applies the plan, contract and term mappings to a model.
using Microsoft.EntityFrameworkCore;

namespace LANBERO.Subscriptions.Plans.SQL.Configurations;

public static class PlansModel
{
    /// <summary>
    /// Applies the Contract (base), ContractTerm, Plan and PlanFeature configurations; the derived
    /// contract kinds are applied by the program beside this.
    /// </summary>
    public static ModelBuilder Configure(ModelBuilder modelBuilder)
    {
        return modelBuilder
            .ApplyConfiguration(new ContractConfiguration())
            .ApplyConfiguration(new ContractTermConfiguration())
            .ApplyConfiguration(new PlanConfiguration())
            .ApplyConfiguration(new PlanFeatureConfiguration());
    }
}
