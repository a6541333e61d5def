/*
 * Extends the organisation user view model with the user's organisation id and type flags, plus a
 * parent company id that may be null.
 */
using System;
using LANBERO.Subscriber.TieredOrganisations.Enums;
using LANBERO.Subscriber.Organisations.Models.ViewModels;

namespace LANBERO.Subscriber.TieredOrganisations.ViewModels
{
    public class TieredOrganisationUserViewModel : AuthOrganisationUserViewModel
    {
        public OrganisationTypeId OrganisationTypeId { get; set; }

        public Guid OrganisationId { get; set; }

        public Guid? ParentCompanyId { get; set; }
    }
}
