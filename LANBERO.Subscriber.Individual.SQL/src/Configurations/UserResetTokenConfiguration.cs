/*
 * Maps UserResetToken with a required reset code of up to 150 characters and a many-to-one link to
 * UserAccount through AccountId.
 */
using Data.SQL.Entity;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using LANBERO.Subscriber.Individual.SQL.Entities;

namespace LANBERO.Subscriber.Individual.SQL.Configurations;

public class UserResetTokenConfiguration : EntityTypeConfiguration<UserResetToken>
{
    public override void Configure(EntityTypeBuilder<UserResetToken> builder)
    {
        base.Configure(builder);

        builder.Property(p => p.ResetCode).IsRequired().HasMaxLength(150);
        // WithMany() with no navigation lets one account own several tokens.
        builder.HasOne(p => p.UserAccount).WithMany().HasForeignKey(f=> f.AccountId);
    }
}
