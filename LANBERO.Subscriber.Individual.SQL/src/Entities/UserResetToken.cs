/*
 * A reset code for the UserAccount whose key is AccountId; several tokens can share one account.
 */
using Data.SQL.Entity;

namespace LANBERO.Subscriber.Individual.SQL.Entities;

public class UserResetToken : EntityBase
{
    public string ResetCode { get; set; }
    public Guid AccountId { get; set; }
    public UserAccount UserAccount { get; set; }
    public bool Expired { get; set; }
}
