/*
 * Maps UserPassword after the shared base mapping: the password is required with at most 250
 * characters, and the salt is optional with at most 150.
 */
using Data.SQL.Entity;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using LANBERO.Subscriber.Individual.SQL.Entities;

namespace LANBERO.Subscriber.Individual.SQL.Configurations;

public class UserPasswordConfiguration : EntityTypeConfiguration<UserPassword>
{
    public override void Configure(EntityTypeBuilder<UserPassword> builder)
    {
        base.Configure(builder);

        ConfigureEntity(builder);
    }

    /// <summary>
    /// The new modifier hides any inherited ConfigureEntity with the same signature, and Configure
    /// above calls this version.
    /// </summary>
    public static new void ConfigureEntity<T>(EntityTypeBuilder<T> builder) where T : UserPassword
    {
        // DataAnnotations
        // Password
        builder.Property(p => p.Password)
            .HasMaxLength(250)
            .IsRequired();

        // PasswordSalt
        builder.Property(p => p.PasswordSalt)
            .HasMaxLength(150)
            .IsRequired(false);
    }
}
