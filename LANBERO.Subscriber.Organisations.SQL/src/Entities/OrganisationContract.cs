/*
 * A contract extended with the single organisation it belongs to.
 */
using System;
using LANBERO.Subscriptions.Plans.SQL.Entities;

namespace LANBERO.Subscriber.Organisations.SQL.Entities
{
	public class OrganisationContract : Contract
	{
		public Organisation Organisation { get; set; }
		public Guid OrganisationId { get; set; }
	}
}
