/*
 * Maps the organisation type lookup table and seeds it from the OrganisationTypeId enum, so the
 * stored rows follow the enum.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using System;
using System.Linq;
using LANBERO.Subscriber.TieredOrganisations.Enums;
using LANBERO.Subscriber.TieredOrganisations.SQL.Entities;

namespace LANBERO.Subscriber.TieredOrganisations.SQL.Configurations
{
    public class OrganisationTypeConfiguration : IEntityTypeConfiguration<OrganisationType>
    {
        public void Configure(EntityTypeBuilder<OrganisationType> builder)
        {
            // The enum key is stored as its integer value.
            builder.Property(p => p.OrganisationTypeId).HasConversion<int>();
            builder.Property(p => p.Name).IsRequired().HasMaxLength(150);

            // Seeds one row per enum member, named after the member. A new member therefore yields
            // a new seed row.
            builder.HasData(Enum.GetValues(typeof(OrganisationTypeId)).Cast<OrganisationTypeId>().Select(e => new OrganisationType { OrganisationTypeId = e, Name = e.ToString() }));
        }
    }
}
