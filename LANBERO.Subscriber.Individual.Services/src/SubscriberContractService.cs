/*
 * Binds the shared contract service base to the SubscriberContract entity over
 * EntityDatabaseContext; this class adds no behaviour of its own.
 */
using DataContext.EF.Library;
using DataContext.EF.Library.Interfaces;
using LANBERO.Subscriber.Individual.SQL;
using LANBERO.Subscriber.Individual.SQL.Entities;
using LANBERO.Subscriptions.Plans.Services;

namespace LANBERO.Subscriber.Individual.Services
{
    public class SubscriberContractService : ContractServiceBase<SubscriberContract>
    {
       /// <summary>
       /// The unit of work is only forwarded to the base constructor; nothing is kept here.
       /// </summary>
       public SubscriberContractService(IUnitOfWork<EntityDatabaseContext> unitOfWork) : base(unitOfWork) { }
    }
}
