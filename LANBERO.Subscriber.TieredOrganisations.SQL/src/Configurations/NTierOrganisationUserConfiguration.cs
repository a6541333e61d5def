/*
 * Maps users of tiered organisations by applying the base user mapping and then tying each user to
 * its organisation. Configure forwards to the generic method so that derived user types can reuse
 * it.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using LANBERO.Subscriber.Organisations.SQL.Configurations;
using LANBERO.Subscriber.Organisations.SQL.Entities;
using LANBERO.Subscriber.TieredOrganisations.SQL.Entities;

namespace LANBERO.Subscriber.TieredOrganisations.SQL.Configurations
{
    public class NTierOrganisationUserConfiguration : IEntityTypeConfiguration<NTierOrganisationUser>
    {
        public void Configure(EntityTypeBuilder<NTierOrganisationUser> builder)
        {
            ConfigureEntity(builder);
        }

        public static void ConfigureEntity<T>(EntityTypeBuilder<T> builder)
            where T : OrganisationUser
        {
            // Runs the base user mapping before the relation below is configured.
            OrganisationUserConfiguration.ConfigureEntity(builder);

            // The same relation as the organisation's Users collection, so that collection counts them.
            builder
                .HasOne(p => p.Organisation)
                .WithMany(nameof(Organisation.Users))
                .HasForeignKey(f => f.OrganisationId);
        }
    }
}
