/*
 * Contract for fetching setup status by organisation id, wrapped in a ServiceResult of
 * SetupStatusContext.
 */
using System;
using System.Threading.Tasks;
using ServiceUtility.Models;
using LANBERO.Subscriber.TieredOrganisations.Contexts;

namespace LANBERO.Subscriber.TieredOrganisations.Providers.Services.Interfaces;

public interface ISetupStatusService
{
    Task<ServiceResult<SetupStatusContext>> GetSetupStatus(Guid id);
}
