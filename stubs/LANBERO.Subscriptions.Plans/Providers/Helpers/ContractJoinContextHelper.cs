// Stand-in for the LANBERO.Subscriptions.Plans library (not served by any registry): fills a fetched contract's CurrentTerm.
using Data.SQL.Service;
using DataContext.Shared.Library.CRUD;
using LANBERO.Subscriptions.Plans.SQL.Entities;

namespace LANBERO.Subscriptions.Plans.Providers.Helpers;

public static class ContractJoinContextHelper
{
    /// <summary>
    /// A join context that sets each fetched contract's CurrentTerm to its term whose EndDate
    /// equals the contract's NextRenewDate (left unset when none matches).
    /// </summary>
    public static JoinContextBase<T> JoinContext<T>(ServiceComponent<T> service) where T : Contract
        => new CurrentTermJoinContext<T>(service);

    private sealed class CurrentTermJoinContext<T> : JoinContextBase<T> where T : Contract
    {
        private readonly ServiceComponent<T> service;

        public CurrentTermJoinContext(ServiceComponent<T> service)
        {
            this.service = service ?? throw new ArgumentNullException(nameof(service));
        }

        public override IEnumerable<T> Apply(IEnumerable<T> rows)
        {
            var contracts = rows?.ToList() ?? new List<T>();
            var ids = contracts.Where(x => x != null).Select(x => x.Id).ToList();
            if (ids.Count == 0)
            {
                return contracts;
            }

            // Dates are compared here, in memory, not in the query.
            var terms = service.GetDbSet<ContractTerm>().Where(x => ids.Contains(x.ContractId)).ToList();
            foreach (var contract in contracts.Where(x => x != null))
            {
                contract.CurrentTerm = terms.FirstOrDefault(x => x.ContractId == contract.Id && x.EndDate == contract.NextRenewDate);
            }

            return contracts;
        }
    }
}
