/*
 * Maps UserAccount. Configure runs the shared EntityTypeConfiguration base mapping first and then
 * the static ConfigureEntity, which callers can also use on derived types to get the same column
 * rules. Activation codes are required and unique, while the one-time code and the three
 * timestamps may be null.
 */
using Data.SQL.Entity;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using LANBERO.Subscriber.Individual.SQL.Entities;

namespace LANBERO.Subscriber.Individual.SQL.Configurations;

public class UserAccountConfiguration : EntityTypeConfiguration<UserAccount>
{
    public override void Configure(EntityTypeBuilder<UserAccount> builder)
    {
        base.Configure(builder);

        ConfigureEntity(builder);
    }

    /// <summary>
    /// Generic over T, so subclasses of UserAccount reuse these rules. The datetimeoffset(3)
    /// columns below store millisecond precision together with the time-zone offset.
    /// </summary>
    public static void ConfigureEntity<T>(EntityTypeBuilder<T> builder) where T : UserAccount
    {
        // DataAnnotations
        // ActivationCode
        builder.HasIndex(p => p.ActivationCode)
          .IsUnique();

        // With the unique index above, every account must hold a distinct activation code of at
        // most 150 characters.
        builder.Property(p => p.ActivationCode)
            .HasMaxLength(150)
            .IsRequired();

        // OTPCode
        builder.Property(p => p.OTPCode)
            .HasMaxLength(8)
            .IsRequired(false);

        // ActivatedOn
        builder.Property(p => p.ActivatedOn)
            .HasColumnType("datetimeoffset(3)")
            .IsRequired(false);

        // EmailNotifiedOn
        builder.Property(p => p.EmailNotifiedOn)
            .HasColumnType("datetimeoffset(3)")
            .IsRequired(false);

        // LastLoginAttempt
        builder.Property(p => p.LastLoginAttempt)
            .HasColumnType("datetimeoffset(3)")
            .IsRequired(false);
    }
}
