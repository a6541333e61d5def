/*
 * Defines organisation roles as bit flags, so one value can hold several roles at once.
 */
using System;

namespace LANBERO.Subscriber.TieredOrganisations.Enums
{
    [Flags]
    public enum OrganisationTypeId : int
    {
        None = 0,
        AssetOwner = 1 << 0,
        AssetManager = 1 << 1,
        /// <summary>
        /// Combined members are ORs of the single-bit roles; for example, ALL is 1|2|4 = 7.
        /// </summary>
        ManagerOwner = AssetOwner | AssetManager,
        AssetController = 1 << 2,
        ControllerOwner = AssetController | AssetOwner,
        ControllerManager = AssetController | AssetManager,
        ALL = AssetOwner | AssetManager | AssetController
    }
}
