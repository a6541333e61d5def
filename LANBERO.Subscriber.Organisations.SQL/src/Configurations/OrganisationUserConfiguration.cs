/*
 * Maps OrganisationUser by reusing the individual-user mapping unchanged. The generic
 * ConfigureEntity lets further subtypes apply it too.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using LANBERO.Subscriber.Individual.SQL.Configurations;
using LANBERO.Subscriber.Organisations.SQL.Entities;

namespace LANBERO.Subscriber.Organisations.SQL.Configurations
{
    public class OrganisationUserConfiguration : IEntityTypeConfiguration<OrganisationUser>
    {
        public void Configure(EntityTypeBuilder<OrganisationUser> builder)
        {
            ConfigureEntity(builder);
        }

        public static void ConfigureEntity<T>(EntityTypeBuilder<T> builder) where T : OrganisationUser
        {
            // The organisation relation is configured from the Organisation side in
            // OrganisationConfiguration, so nothing is added here.
            UserConfiguration.ConfigureEntity(builder);
        }
    }
}
