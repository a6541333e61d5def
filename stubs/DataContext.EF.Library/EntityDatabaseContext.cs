// Stand-in for the DataContext.EF.Library library (not served by any registry): the database context shared by every service.
using Data.SQL.Entity;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;

namespace DataContext.EF.Library;

public class EntityDatabaseContext : DbContext
{
    private readonly EntityModelConfiguration modelConfiguration;

    public EntityDatabaseContext(DbContextOptions<EntityDatabaseContext> options, EntityModelConfiguration modelConfiguration)
        : base(options)
    {
        this.modelConfiguration = modelConfiguration;
    }

    internal string ModelKey => modelConfiguration?.Key ?? "default";

    protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
    {
        optionsBuilder.ReplaceService<IModelCacheKeyFactory, EntityModelCacheKeyFactory>();
    }

    protected override void OnModelCreating(ModelBuilder modelBuilder)
    {
        modelConfiguration?.Configure?.Invoke(modelBuilder);
    }

    protected override void ConfigureConventions(ModelConfigurationBuilder configurationBuilder)
    {
        // SQLite cannot order by a DateTimeOffset, so every one is stored as a long.
        configurationBuilder.Properties<DateTimeOffset>().HaveConversion<DateTimeOffsetToBinaryConverter>();
        configurationBuilder.Properties<DateTimeOffset?>().HaveConversion<DateTimeOffsetToBinaryConverter>();
    }

    public override int SaveChanges(bool acceptAllChangesOnSuccess)
    {
        StampCreated();
        return base.SaveChanges(acceptAllChangesOnSuccess);
    }

    public override Task<int> SaveChangesAsync(bool acceptAllChangesOnSuccess, CancellationToken cancellationToken = default)
    {
        StampCreated();
        return base.SaveChangesAsync(acceptAllChangesOnSuccess, cancellationToken);
    }

    private void StampCreated()
    {
        var now = DateTimeOffset.UtcNow;
        foreach (var entry in ChangeTracker.Entries<EntityBase>().Where(e => e.State == EntityState.Added))
        {
            entry.Entity.CreatedAtUTC = now;
        }
    }
}

/// <summary>Keys EF's model cache on the context type and the model configuration's Key.</summary>
public class EntityModelCacheKeyFactory : IModelCacheKeyFactory
{
    public object Create(DbContext context, bool designTime)
    {
        return context is EntityDatabaseContext entityContext
            ? (context.GetType(), entityContext.ModelKey, designTime)
            : (context.GetType(), designTime);
    }
}
