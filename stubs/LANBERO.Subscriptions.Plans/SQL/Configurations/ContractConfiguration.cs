// Stand-in for the LANBERO.Subscriptions.Plans library (not served by any registry): EF mapping of contracts, shared by every contract kind (one table).
using Data.SQL.Entity;
using LANBERO.Subscriptions.Plans.SQL.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace LANBERO.Subscriptions.Plans.SQL.Configurations;

public class ContractConfiguration : EntityTypeConfiguration<Contract>
{
    public override void Configure(EntityTypeBuilder<Contract> builder)
    {
        base.Configure(builder);
        ConfigureEntity(builder);
    }

    /// <summary>
    /// Maps the shared contract columns and relations. Called from a derived contract's builder,
    /// EF applies them to the base Contract type, so every kind shares one table.
    /// </summary>
    public static void ConfigureEntity<T>(EntityTypeBuilder<T> builder) where T : Contract
    {
        builder.Ignore(x => x.CurrentTerm);
        builder.Property(x => x.SubscriptionFee).HasPrecision(18, 2);

        builder.HasOne(x => x.Plan)
               .WithMany()
               .HasForeignKey(x => x.PlanId)
               .OnDelete(DeleteBehavior.Restrict);

        builder.HasMany(x => x.ContractTerms)
               .WithOne(nameof(ContractTerm.Contract))
               .HasForeignKey(nameof(ContractTerm.ContractId))
               .OnDelete(DeleteBehavior.Cascade);
    }
}
