using LANBERO.Subscriber.TieredOrganisations.Enums;

namespace LANBERO.Subscriber.TieredOrganisations.Utility
{
    /// <summary>
    /// Picks the colour class of a client's avatar and type badge from its organisation type.
    /// </summary>
    public class ColorSelectorUtil
    {
        /// <summary>
        /// Returns a bare css class name, which the row view appends to its fixed classes.
        /// </summary>
        public string GetColor(OrganisationTypeId organisationTypeId)
        {
            switch (organisationTypeId)
            {
                case OrganisationTypeId.AssetOwner:
                    return "bg-info";
                case OrganisationTypeId.AssetManager:
                    return "bg-primary";
                case OrganisationTypeId.AssetController:
                    return "bg-warning";
                case OrganisationTypeId.ManagerOwner:
                    return "bg-success";
                case OrganisationTypeId.ControllerOwner:
                    return "bg-danger";
                case OrganisationTypeId.ControllerManager:
                    return "bg-dark";
                default:
                    return "bg-gray";
            }
        }
    }
}
