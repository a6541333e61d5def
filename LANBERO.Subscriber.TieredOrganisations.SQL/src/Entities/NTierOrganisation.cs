/*
 * Extends the organisation entity with a tier structure: optional links to a parent company, an
 * asset controller and an asset manager, each another NTierOrganisation. It also holds a type, a
 * webhook key and an external user id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using LANBERO.Subscriber.Organisations.SQL.Entities;
using LANBERO.Subscriber.TieredOrganisations.Enums;

namespace LANBERO.Subscriber.TieredOrganisations.SQL.Entities
{
    public class NTierOrganisation : Organisation
    {
        public NTierOrganisation ParentCompany { get; set; }
        /// <summary>
        /// Null for an organisation with no parent.
        /// </summary>
        public Guid? ParentCompanyId { get; set; }

        public NTierOrganisation AssetController { get; set; }
        public Guid? AssetControllerId { get; set; }

        public NTierOrganisation AssetManager { get; set; }
        public Guid? AssetManagerId { get; set; }

        public OrganisationType SubscriberType { get; set; }
        public OrganisationTypeId SubscriberTypeId { get; set; }

        public string WebHookApiKey { get; set; }

        public string ExternalUserId { get; set; }

        /// <summary>
        /// Inverse of ParentCompany, as mapped in the configuration.
        /// </summary>
        public ICollection<NTierOrganisation> SubOrganisations { get; set; }

        public Guid? ModuleId { get; set; }

        /// <summary>
        /// Not stored as a column. It stays 0 unless code sets it.
        /// </summary>
        [NotMapped]
        public int ClientCount { get; set; }
    }
}
