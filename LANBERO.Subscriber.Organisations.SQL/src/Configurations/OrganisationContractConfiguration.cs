/*
 * Maps OrganisationContract by applying the shared contract mapping first and then linking each
 * contract to one organisation.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using LANBERO.Subscriber.Organisations.SQL.Entities;
using LANBERO.Subscriptions.Plans.SQL.Configurations;

namespace LANBERO.Subscriber.Organisations.SQL.Configurations
{
	public class OrganisationContractConfiguration : IEntityTypeConfiguration<OrganisationContract>
	{
		public void Configure(EntityTypeBuilder<OrganisationContract> builder)
		{
            ConfigureEntity(builder);
        }

        public static void ConfigureEntity<T>(EntityTypeBuilder<T> builder) where T : OrganisationContract
        {
            ContractConfiguration.ConfigureEntity(builder);
			
            // WithOne() gives no inverse navigation, so Organisation has no contract property. The
            // one-to-one key OrganisationId allows at most one contract per organisation.
            builder.HasOne(o => o.Organisation)
                   .WithOne()
                   .HasForeignKey<OrganisationContract>(f => f.OrganisationId);
        }
    }
}
