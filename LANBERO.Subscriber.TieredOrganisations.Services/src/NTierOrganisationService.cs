/*
 * Reports how far a tiered organisation's setup has progressed. It loads the organisation by id,
 * together with its parent company and its management team's admin user and user account. It then
 * sets flags on a SetupStatusContext and returns them with the outcome of the lookup.
 */
using DataContext.EF.Library;
using DataContext.EF.Library.Interfaces;
using Data.SQL.Service;
using Microsoft.EntityFrameworkCore;
using ServiceUtility.Models;
using LANBERO.Subscriber.Individual.API.Contexts;
using LANBERO.Subscriber.Individual.SQL.Entities;
using LANBERO.Subscriber.TieredOrganisations.Contexts;
using LANBERO.Subscriber.TieredOrganisations.SQL.Entities;

namespace LANBERO.Subscriber.TieredOrganisations.Services;

public class NTierOrganisationService : ServiceComponent<NTierOrganisation>
{
    public NTierOrganisationService(IUnitOfWork<EntityDatabaseContext> unitOfWork) : base(unitOfWork)
    {
    }

    public async Task<ServiceResult<SetupStatusContext>> GetSetupStatus(Guid id)
    {
        var setupContext = new SetupStatusContext();
        await GetAsync(x => x.Id == id);
        // The includes bring ParentCompany and the admin user chain into the same query, so the
        // checks below can read them.
        var setupStatusResult = await GetAsync(x => x.Id == id, x => x.Include(x => x.ParentCompany)
            .Include(y => y.ManagementTeam.AdminUser.UserAccount));
        // On failure the result is returned through CloneTo without any flags being set here.
        if (!setupStatusResult.Succeeded) return setupStatusResult.CloneTo(setupContext);
        setupContext.HasDetailsConfigured =
            !string.IsNullOrWhiteSpace(setupStatusResult.Data.ManagementTeam.AdminUser.FirstName);
        setupContext.EmailVerified = setupStatusResult.Data.ManagementTeam.AdminUser.UserAccount.AccountActivated;
        // ByPassSetup is true only when a parent company exists, so an organisation whose
        // ParentCompany is null gets false.
        if (!(setupStatusResult.Data.ParentCompany is not null))
        {
            setupContext.ByPassSetup = false;
            return setupStatusResult.CloneTo(setupContext);
        }

        setupContext.ByPassSetup = true;
        return setupStatusResult.CloneTo(setupContext);
    }
}
