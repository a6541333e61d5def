// Stand-in for the LANBERO.Subscriptions.Plans library (not served by any registry): EF mapping of plans and their feature limits.
using Data.SQL.Entity;
using LANBERO.Subscriptions.Plans.SQL.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace LANBERO.Subscriptions.Plans.SQL.Configurations;

public class PlanConfiguration : EntityTypeConfiguration<Plan>
{
    public override void Configure(EntityTypeBuilder<Plan> builder)
    {
        base.Configure(builder);
        builder.Property(x => x.Name).IsRequired();
        builder.Property(x => x.SubscriptionFee).HasPrecision(18, 2);

        builder.HasMany(x => x.Features)
               .WithOne()
               .HasForeignKey(x => x.PlanId)
               .OnDelete(DeleteBehavior.Cascade);
    }
}

public class PlanFeatureConfiguration : EntityTypeConfiguration<PlanFeature>
{
    public override void Configure(EntityTypeBuilder<PlanFeature> builder)
    {
        base.Configure(builder);
        builder.Property(x => x.Resource).IsRequired();
        // One limit per resource and plan.
        builder.HasIndex(x => new { x.PlanId, x.Resource }).IsUnique();
    }
}
