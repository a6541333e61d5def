/*
 * Maps Organisation for Entity Framework Core. Configure applies the base setup and then the
 * static ConfigureEntity, which subtypes of Organisation can also call to reuse the same mappings.
 */
using Data.SQL.Entity;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using LANBERO.Subscriber.Organisations.SQL.Entities;

namespace LANBERO.Subscriber.Organisations.SQL.Configurations
{
    public class OrganisationConfiguration : EntityTypeConfiguration<Organisation>
    {
        public override void Configure(EntityTypeBuilder<Organisation> builder)
        {
            base.Configure(builder);
            ConfigureEntity(builder);
        }

        public static void ConfigureEntity<T>(EntityTypeBuilder<T> builder) where T : Organisation
		{
            builder.Property(p => p.Name).HasMaxLength(250).IsRequired();

            builder.HasIndex(p => p.Name);

            // This is one-to-one with OrganisationManagement, keyed by its OrganisationId. The
            // string names the Organisation navigation on that side.
            builder.HasOne(p => p.ManagementTeam)
                	.WithOne("Organisation")
                	.HasForeignKey<OrganisationManagement>(f => f.OrganisationId);

            // Deleting an organisation cascades to its OrganisationUser rows.
            builder.HasMany(p => p.Users)
                    .WithOne("Organisation")
                    .HasForeignKey(f => f.OrganisationId)
                    .OnDelete(Microsoft.EntityFrameworkCore.DeleteBehavior.Cascade);
        }
	}
}
