/*
 * Binds the shared user service base to the User entity over EntityDatabaseContext, adding no
 * members of its own.
 */
using DataContext.EF.Library;
using DataContext.EF.Library.Interfaces;
using LANBERO.Subscriber.Individual.SQL;
using LANBERO.Subscriber.Individual.SQL.Entities;
using LANBERO.Subscriptions.Plans.Services;

namespace LANBERO.Subscriber.Individual.Services
{
    public class UserService : UserServiceBase<User>
    {
        /// <summary>
        /// The body is empty; the unit of work goes straight to the base.
        /// </summary>
        public UserService(IUnitOfWork<EntityDatabaseContext> unitOfWork) : base(unitOfWork)
        {

        }
    }
}
