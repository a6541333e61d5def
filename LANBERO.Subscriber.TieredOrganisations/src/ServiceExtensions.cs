using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using LANBERO.Domain.Service.Extensions;
using LANBERO.Subscriber.TieredOrganisations.Middlewares;
using LANBERO.Subscriber.TieredOrganisations.Validators;

namespace LANBERO.Subscriber.TieredOrganisations;

/// <summary>
/// Extensions for Microsoft.Extensions.DependencyInjection.IServiceCollection
/// </summary>
public static class ServiceExtensions
{
	/// <summary>
	/// Adds a <see cref="ClientLimitValidatorService"/> service to the Build container
	/// </summary>
	/// <param name="services"></param>
	public static void AddOrganisationClientLimits(this IServiceCollection services)
	{
		// Scoped so the validator shares the per-request repository and billing services it is
		// constructed with.
		services.AddScoped<ClientLimitValidatorService>();
	}

	/// <summary>
	/// Removes the <see cref="ClientLimitValidatorService"/> service from the Build container
	/// </summary>
	/// <param name="services"></param>
	public static void RemoveOrganisationClientLimits(this IServiceCollection services)
	{
		// Removing the validator lets a host opt out of client limits after they have been
		// registered.
		services.Remove<ClientLimitValidatorService>();
	}

	/// <summary>
	/// Adds the <see cref="ClientLimitMiddleware"/> to the request pipeline
	/// </summary>
	/// <param name="builder"></param>
	/// <returns></returns>
	public static IApplicationBuilder UseOrganisationClientLimits(this IApplicationBuilder builder)
	{
		// The middleware needs ClientLimitValidatorService, so AddOrganisationClientLimits must be
		// called first or resolving it will fail.
		return builder.UseMiddleware<ClientLimitMiddleware>();
	}
}
