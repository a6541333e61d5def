// Stand-in for the LANBERO.Subscriptions.Plans library (not served by any registry): EF mapping of contract terms.
using Data.SQL.Entity;
using LANBERO.Subscriptions.Plans.SQL.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace LANBERO.Subscriptions.Plans.SQL.Configurations;

public class ContractTermConfiguration : EntityTypeConfiguration<ContractTerm>
{
    public override void Configure(EntityTypeBuilder<ContractTerm> builder)
    {
        base.Configure(builder);
        builder.Property(x => x.SubscriptionFee).HasPrecision(18, 2);

        // Restrict: a plan in use by a term is not deleted with its terms.
        builder.HasOne(x => x.Plan)
               .WithMany()
               .HasForeignKey(x => x.PlanId)
               .OnDelete(DeleteBehavior.Restrict);
    }
}
