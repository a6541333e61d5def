/*
 * Maps the tiered organisation entity to the database with EF Core. The base organisation mapping
 * is applied first. Then come three optional links to other tiered organisations (parent, asset
 * controller, asset manager), length limits on two string columns, and a set of single and
 * composite indexes. Configure only forwards to the generic static method, so a configuration for
 * a type derived from NTierOrganisation can apply the same mapping.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using LANBERO.Subscriber.Organisations.SQL.Configurations;
using LANBERO.Subscriber.TieredOrganisations.SQL.Entities;
using System;

namespace LANBERO.Subscriber.TieredOrganisations.SQL.Configurations
{
    public class NTierOrganisationConfig : IEntityTypeConfiguration<NTierOrganisation>
    {
        public void Configure(EntityTypeBuilder<NTierOrganisation> builder)
        {
            ConfigureEntity(builder);
        }

        public static void ConfigureEntity<T>(EntityTypeBuilder<T> builder)
            where T : NTierOrganisation
        {
            // The base mapping runs first, so the tiered relations and indexes below are added on
            // top of it.
            OrganisationConfiguration.ConfigureEntity(builder);

            // With NoAction, deleting the organisation that acts as asset controller is not
            // cascaded by the database to the organisations that point to it.
            builder
                .HasOne(p => p.AssetController)
                .WithMany()
                .HasForeignKey(f => f.AssetControllerId)
                .OnDelete(DeleteBehavior.NoAction);

            // No OnDelete is set here, so EF's default for an optional key applies. The inverse
            // collection is named by string.
            builder
                .HasOne(p => p.ParentCompany)
                .WithMany(nameof(NTierOrganisation.SubOrganisations))
                .HasForeignKey(f => f.ParentCompanyId);

            builder
                .HasOne(p => p.AssetManager)
                .WithMany()
                .HasForeignKey(f => f.AssetManagerId)
                .OnDelete(DeleteBehavior.NoAction);

            builder
                .Property(p => p.WebHookApiKey)
                .HasMaxLength(400);

            builder.Property(p => p.ExternalUserId)
                .HasMaxLength(200);

            builder.HasIndex(i => i.ExternalUserId);
            // A webhook key can belong to only one organisation across the whole table.
            builder.HasIndex(i => i.WebHookApiKey).IsUnique();

            // Two organisations under the same parent cannot share an ExternalUserId, but the same
            // id under two different parents is allowed.
            builder.HasIndex(i => new { i.ExternalUserId, i.ParentCompanyId }).IsUnique();

            builder.HasIndex(i => new { i.ParentCompanyId, i.AssetManagerId, i.AssetControllerId });

            builder.HasIndex(i => new { i.ParentCompanyId});

            builder.HasIndex(i => new { i.AssetManagerId, i.AssetControllerId });

            builder.HasIndex(i => new { i.AssetManagerId });

            builder.HasIndex(i => new { i.AssetControllerId });
        }
    }
}
