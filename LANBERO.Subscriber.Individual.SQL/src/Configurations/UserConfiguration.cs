/*
 * Maps User with required name and email columns of up to 150 characters and a unique email index.
 * It also sets up two one-to-one links whose foreign keys live on UserAccount and UserPassword,
 * not on User.
 */
using Data.SQL.Entity;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using LANBERO.Subscriber.Individual.SQL.Entities;

namespace LANBERO.Subscriber.Individual.SQL.Configurations;

public class UserConfiguration : EntityTypeConfiguration<User>
{
    public override void Configure(EntityTypeBuilder<User> builder)
    {
        base.Configure(builder);

        ConfigureEntity(builder);
    }

    public static void ConfigureEntity<T>(EntityTypeBuilder<T> builder) where T : User
    {
        // DataAnnotations
        // FirstName
        builder.Property(p => p.FirstName)
            .HasMaxLength(150)
            .IsRequired();

        // LastName
        builder.Property(p => p.LastName)
            .HasMaxLength(150)
            .IsRequired();

        // Email
        builder.Property(p => p.Email)
            .HasMaxLength(150)
            .IsRequired();
        // Because the index is unique, inserting a second user with an existing email fails in the
        // database.
        builder.HasIndex(p => p.Email)
          .IsUnique();

        // One-to-one mapping
        builder.HasOne(o => o.UserAccount)
            .WithOne("User")
            .HasForeignKey<UserAccount>(f => f.UserId);
        // WithOne("User") names the inverse navigation by string, so renaming UserPassword.User
        // also requires changing this literal.
        builder.HasOne(o => o.UserPassword)
            .WithOne("User")
            .HasForeignKey<UserPassword>(f => f.UserId);
    }
}
