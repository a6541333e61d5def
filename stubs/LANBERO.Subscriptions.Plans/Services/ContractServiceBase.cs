// Stand-in for the LANBERO.Subscriptions.Plans library (not served by any registry): storage of one kind of contract.
using Data.SQL.Service;
using DataContext.EF.Library;
using DataContext.EF.Library.Interfaces;
using LANBERO.Subscriptions.Plans.SQL.Entities;

namespace LANBERO.Subscriptions.Plans.Services;

public class ContractServiceBase<T> : ServiceComponent<T> where T : Contract
{
    public ContractServiceBase(IUnitOfWork<EntityDatabaseContext> unitOfWork) : base(unitOfWork) { }
}
