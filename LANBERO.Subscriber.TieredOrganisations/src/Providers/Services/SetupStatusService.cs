/*
 * Supplies the onboarding setup status for an id by passing it straight to
 * NTierOrganisationService and returning that service's result unchanged.
 */
using ServiceUtility.Models;
using LANBERO.Subscriber.TieredOrganisations.Contexts;
using LANBERO.Subscriber.TieredOrganisations.Providers.Services.Interfaces;
using LANBERO.Subscriber.TieredOrganisations.Services;

namespace LANBERO.Subscriber.TieredOrganisations.Providers.Services
{
	public class SetupStatusService : ISetupStatusService
	{
		private readonly NTierOrganisationService nTierOrganisationService;

		public SetupStatusService(NTierOrganisationService nTierOrganisationService)
		{
			// The only dependency. Rejecting null here means GetSetupStatus never has to check for
			// it.
			this.nTierOrganisationService = nTierOrganisationService ?? throw new ArgumentNullException(nameof(nTierOrganisationService));
		}

		/// <summary>
		/// Gets the onboarding setup status for a user.
		/// </summary>
		/// <param name="id">The id.</param>
		/// <returns>A Task.</returns>
		public async Task<ServiceResult<SetupStatusContext>> GetSetupStatus(Guid id)
		{
			// Awaits and returns the organisation service's result as is, without any added
			// mapping or error handling.
			return await nTierOrganisationService.GetSetupStatus(id);
		}
	}
}
