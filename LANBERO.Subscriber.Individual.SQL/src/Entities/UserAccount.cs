/*
 * Holds activation, one-time-code, email-notification and login-attempt state for one User, linked
 * one-to-one through UserId.
 */
using Data.SQL.Entity;

namespace LANBERO.Subscriber.Individual.SQL.Entities;

public class UserAccount : EntityBase
{
    public string ActivationCode { get; set; }
    public string OTPCode { get; set; }
    public bool AccountActivated { get; set; }
    public DateTimeOffset? ActivatedOn { get; set; }        
    public DateTimeOffset? EmailNotifiedOn { get; set; }        
    public bool AccountLocked
    {
        get; set;
    }
    /// <summary>
    /// AccountLocked, LoginAttempts and LastLoginAttempt are plain columns, so any lockout rule
    /// belongs to whatever code updates them.
    /// </summary>
    public int LoginAttempts
    {
        get; set;
    }
    public DateTimeOffset? LastLoginAttempt
    {
        get; set;
    }

    public User User { get; set; }
    public Guid UserId { get; set; }

    public bool EmailNotified { get; set; }
}
