using DataContext.EF.Library.Interfaces;

using Data.SQL.Service;
using LANBERO.Subscriber.Organisations.SQL.Entities;

namespace LANBERO.Subscriber.Organisations.Services;

/// <summary>
/// Class providing data services, used to access Organisations in the database.
/// </summary>
public class OrganisationService : ServiceComponent<Organisation>
{

    /// <summary>
    /// The unit of work is handed straight to the base component, which supplies every read and
    /// write for organisations.
    /// </summary>
    public OrganisationService(IUnitOfWork<DataContext.EF.Library.EntityDatabaseContext> unitOfWork) : base(unitOfWork) { }

}
