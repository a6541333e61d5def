/*
 * Gives OrganisationContract entities data access through ContractServiceBase, passing the
 * injected unit of work straight to the base class; it adds no behaviour of its own.
 */
using DataContext.EF.Library.Interfaces;
using Data.SQL.Service;
using DataContext.EF.Library;

using LANBERO.Subscriptions.Plans.Services;
using LANBERO.Subscriber.Organisations.SQL.Entities;

namespace LANBERO.Subscriber.Organisations.Services;


public class OrganisationContractService : ContractServiceBase<OrganisationContract>
{

    public OrganisationContractService(IUnitOfWork<EntityDatabaseContext> unitOfWork) : base(unitOfWork) { }

}
