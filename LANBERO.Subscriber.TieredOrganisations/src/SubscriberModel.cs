using DataContext.EF.Library;
using DataContext.EF.Library.Interfaces;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using LANBERO.Subscriber.Individual.SQL.Configurations;
using LANBERO.Subscriber.Organisations.SQL.Configurations;
using LANBERO.Subscriber.TieredOrganisations.SQL.Configurations;
using LANBERO.Subscriptions.Plans.SQL.Configurations;

namespace LANBERO.Subscriber.TieredOrganisations;

/// <summary>
/// The entities that the API and the UI store in one database: each mode stores those of the modes
/// below it, and the users, organisations and contracts of all modes share one table each.
/// </summary>
public static class SubscriberModel
{
    /// <summary>
    /// The SQLite database of the "Subscriber" connection string, with the entities of the mode.
    /// </summary>
    public static IServiceCollection AddSubscriberDatabase(this IServiceCollection services, IConfiguration configuration, string mode, bool organisations, bool tiers)
    {
        return services.AddSingleton(new EntityModelConfiguration { Key = mode, Configure = model => Configure(model, organisations, tiers) })
            .AddDbContext<EntityDatabaseContext>(options => options.UseSqlite(configuration.GetConnectionString("Subscriber")))
            .AddScoped<IUnitOfWork<EntityDatabaseContext>, UnitOfWork<EntityDatabaseContext>>();
    }

    public static void Configure(ModelBuilder model, bool organisations, bool tiers)
    {
        PlansModel.Configure(model)
            .ApplyConfiguration(new UserConfiguration())
            .ApplyConfiguration(new UserAccountConfiguration())
            .ApplyConfiguration(new UserPasswordConfiguration())
            .ApplyConfiguration(new UserResetTokenConfiguration())
            .ApplyConfiguration(new SubscriberContractConfiguration());
        if (!organisations)
        {
            return;
        }

        model.ApplyConfiguration(new OrganisationUserConfiguration())
            .ApplyConfiguration(new OrganisationConfiguration())
            .ApplyConfiguration(new OrganisationManagementConfiguration())
            .ApplyConfiguration(new OrganisationContractConfiguration());
        if (tiers)
        {
            model.ApplyConfiguration(new NTierOrganisationConfig())
                .ApplyConfiguration(new NTierOrganisationUserConfiguration())
                .ApplyConfiguration(new OrganisationTypeConfiguration());
        }
    }
}
