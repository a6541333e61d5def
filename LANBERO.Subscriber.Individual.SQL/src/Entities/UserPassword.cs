/*
 * Stores the password and optional salt for one User, joined one-to-one through UserId.
 */
using Data.SQL.Entity;

namespace LANBERO.Subscriber.Individual.SQL.Entities;

public class UserPassword : EntityBase
{
    public string Password { get; set; }
    public string PasswordSalt { get; set; }
    public bool PasswordLocked { get; set; }
    public User User { get; set; }
    public Guid UserId { get; set; }
}
