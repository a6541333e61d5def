// Stand-in for the Data.SQL.Entity library (not served by any registry): maps the key and creation time of an entity.
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata.Builders;

namespace Data.SQL.Entity;

public class EntityTypeConfiguration<T> : IEntityTypeConfiguration<T> where T : EntityBase
{
    public virtual void Configure(EntityTypeBuilder<T> builder)
    {
        builder.HasKey(x => x.Id);
        builder.Property(x => x.CreatedAtUTC).IsRequired();
    }
}
