/*
 * An individual user that also belongs to one organisation through OrganisationId.
 */
using System;
using LANBERO.Subscriber.Individual.SQL.Entities;

namespace LANBERO.Subscriber.Organisations.SQL.Entities
{
    public class OrganisationUser : User
    {
        public virtual Organisation Organisation { get; set; }
        public Guid OrganisationId { get; set; }
    }
}
