/*
 * Links one organisation to its admin user, holding each link as a navigation and a Guid key.
 */
using Data.SQL.Entity;
using System;

namespace LANBERO.Subscriber.Organisations.SQL.Entities
{
	public class OrganisationManagement : EntityBase
	{
		public Organisation Organisation { get; set; }
		public Guid OrganisationId { get; set; }

		public OrganisationUser AdminUser { get; set; }
		public Guid AdminUserId { get; set; }
	}
}
