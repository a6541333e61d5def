/*
 * Provides user data operations for tiered organisation users by specialising UserServiceBase with
 * NTierOrganisationUser and handing the unit of work to its base.
 */
using System.Linq.Expressions;
using Data.SQL.Service;
using DataContext.EF.Library;
using DataContext.EF.Library.Interfaces;
using Microsoft.EntityFrameworkCore;
using LANBERO.Subscriber.Individual.Services;
using LANBERO.Subscriber.TieredOrganisations.SQL.Entities;

namespace LANBERO.Subscriber.TieredOrganisations.Services;

public class NTierOrganisationUserService:UserServiceBase<NTierOrganisationUser>
{
    public NTierOrganisationUserService(IUnitOfWork<EntityDatabaseContext> unitOfWork) : base(unitOfWork)
    {
    }
}
