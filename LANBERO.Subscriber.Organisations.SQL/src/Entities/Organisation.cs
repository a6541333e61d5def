/*
 * An organisation row holding its name, its member users and its management record.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using Data.SQL.Entity;
using LANBERO.Subscriber.Individual.SQL.Entities;

namespace LANBERO.Subscriber.Organisations.SQL.Entities
{
	public class Organisation : EntityBase
	{
		public string Name { get; set; }

		public ICollection<OrganisationUser> Users { get; set; }

		public OrganisationManagement ManagementTeam { get; set; }

		/// <summary>
		/// It is not stored, so it stays 0 unless code sets it after loading.
		/// </summary>
		[NotMapped]
		public int UsersCount { get; set; }
	}
}
