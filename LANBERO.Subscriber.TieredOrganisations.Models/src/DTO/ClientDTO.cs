/*
 * Carries a client organisation's company, contact, identity and key data as a flat transfer
 * object.
 */
using System;

namespace LANBERO.Subscriber.TieredOrganisations.DTO
{
    public class ClientDTO
    {
        public string CompanyName { get; set; }

        public string ContactEmail { get; set; }

        public string ContactFirstName { get; set; }

        public string ContactLastName { get; set; }

        public Guid Id { get; set; }

        public string OrganisationName { get; set; }

        public int SubscriberTypeId { get; set; }

        /// <summary>
        /// Nullable, so a client can be recorded with no parent company; a Guid?, unlike Id, has no
        /// Guid.Empty default.
        /// </summary>
        public Guid? ParentCompanyId { get; set; }

        public string ExternalId { get; set; }

        public string ApiKey { get; set; }
    }
}
