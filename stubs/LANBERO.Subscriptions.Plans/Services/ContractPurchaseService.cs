// Stand-in for the LANBERO.Subscriptions.Plans library (not served by any registry): a contract's purchase; no payment gateway here, so a contract is unpaid until MarkPaid is called for it.
using System.Collections.Concurrent;

namespace LANBERO.Subscriptions.Plans.Services;

public class ContractPurchaseService
{
    private readonly ConcurrentDictionary<Guid, bool> paidContracts = new();

    public bool IsPaid(Guid contractId) => paidContracts.ContainsKey(contractId);

    public void MarkPaid(Guid contractId) => paidContracts[contractId] = true;
}
