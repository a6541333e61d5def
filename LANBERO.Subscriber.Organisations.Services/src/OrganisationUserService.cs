using DataContext.EF.Library.Interfaces;

using Data.SQL.Service;
using LANBERO.Subscriber.Individual.Services;
using LANBERO.Subscriber.Organisations.SQL.Entities;


namespace LANBERO.Subscriber.Organisations.Services;

/// <summary>
/// Class providing data services, used to access Organisation users in the database.
/// </summary>
public class OrganisationUserService : UserServiceBase<OrganisationUser>
{

    /// <summary>
    /// Keeps the user behaviour of the individual subscriber base service, typed to organisation
    /// users, and shares the unit of work passed in by the caller.
    /// </summary>
    public OrganisationUserService(IUnitOfWork<DataContext.EF.Library.EntityDatabaseContext> unitOfWork) : base(unitOfWork) { }

}
