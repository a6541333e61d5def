/*
 * Holds a person's names and email; account and password data live in separate one-to-one
 * entities.
 */
using Data.SQL.Entity;

namespace LANBERO.Subscriber.Individual.SQL.Entities;

public class User : EntityBase
{
    public string FirstName { get; set; }
    public string Email { get; set; }
    public string LastName { get; set; }

    public UserAccount UserAccount { get; set; }
    public UserPassword UserPassword { get; set; }
}
