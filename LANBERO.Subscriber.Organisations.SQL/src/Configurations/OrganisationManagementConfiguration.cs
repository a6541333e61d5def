/*
 * Maps OrganisationManagement after the base setup, linking it to its admin user and indexing by
 * organisation and admin.
 */
using Data.SQL.Entity;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using LANBERO.Subscriber.Organisations.SQL.Entities;

namespace LANBERO.Subscriber.Organisations.SQL.Configurations
{
	public class OrganisationManagementConfiguration : EntityTypeConfiguration<OrganisationManagement>
	{
		public override void Configure(EntityTypeBuilder<OrganisationManagement> builder)
		{
			base.Configure(builder);

			// This is a reference only, and AdminUserId is its foreign key by naming convention.
			builder.HasOne(p => p.AdminUser);

			builder.HasIndex(i => new { i.OrganisationId, i.AdminUserId });
		}
	}
}
