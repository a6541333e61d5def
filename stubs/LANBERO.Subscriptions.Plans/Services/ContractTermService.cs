// Stand-in for the LANBERO.Subscriptions.Plans library (not served by any registry): storage of contract terms.
using Data.SQL.Service;
using DataContext.EF.Library;
using DataContext.EF.Library.Interfaces;
using LANBERO.Subscriptions.Plans.SQL.Entities;

namespace LANBERO.Subscriptions.Plans.Services;

public class ContractTermService : ServiceComponent<ContractTerm>
{
    public ContractTermService(IUnitOfWork<EntityDatabaseContext> unitOfWork) : base(unitOfWork) { }
}
