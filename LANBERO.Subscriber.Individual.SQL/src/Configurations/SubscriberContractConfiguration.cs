/*
 * Maps SubscriberContract for Entity Framework Core by applying the shared contract mapping first
 * and then adding a one-to-one link to User keyed by UserId.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using LANBERO.Subscriber.Individual.SQL.Entities;
using LANBERO.Subscriptions.Plans.SQL.Configurations;

namespace LANBERO.Subscriber.Individual.SQL.Configurations;

public class SubscriberContractConfiguration : IEntityTypeConfiguration<SubscriberContract>
{
    public void Configure(EntityTypeBuilder<SubscriberContract> builder)
    {
        ConfigureEntity(builder);
    }

    public static void ConfigureEntity<T>(EntityTypeBuilder<T> builder) where T : SubscriberContract
    {
        ContractConfiguration.ConfigureEntity(builder);

        // WithOne() takes no argument, so User has no navigation back to its contract, and the
        // foreign key column sits on the contract side.
        builder.HasOne(o => o.User)
              .WithOne()
              .HasForeignKey<SubscriberContract>(f => f.UserId);
    }
}
