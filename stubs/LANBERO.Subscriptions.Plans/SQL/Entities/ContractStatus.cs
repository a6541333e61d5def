// Stand-in for the LANBERO.Subscriptions.Plans library (not served by any registry): contract statuses and billing types.
namespace LANBERO.Subscriptions.Plans.SQL.Entities;

public enum ContractStatus
{
    Active = 0,
    /// <summary>Auto renewal is off; the contract runs until its renewal date.</summary>
    Pending_Cancel = 1,
    Cancelled = 2
}

/// <summary>The organisation code's names for the same statuses.</summary>
public static class UserContractStatus
{
    public const ContractStatus Canceled = ContractStatus.Pending_Cancel;
    public const ContractStatus Expired = ContractStatus.Cancelled;
}

public enum BillingType
{
    Monthly = 0,
    Yearly = 1
}
