/*
 * Holds the query used to load a user for sign-in, together with the user's account and password
 * records.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;
using LANBERO.Subscriber.Individual.API.Providers.QueryExpressions.Interfaces;
using LANBERO.Subscriber.Individual.SQL.Entities;

namespace LANBERO.Subscriber.Individual.API.Providers.QueryExpressions
{
    public class UserAuthenticationExpression : IUserAuthenticationExpression<User>
    {
        public Func<IQueryable<User>, IIncludableQueryable<User, object>> Include { get; set; } = x => x.Include(x => x.UserAccount).Include(x => x.UserPassword);
        /// <summary>
        /// The default filter matches no user, so a lookup made before SetAuthFilter returns
        /// nothing.
        /// </summary>
        public System.Linq.Expressions.Expression<Func<User, bool>> Filter { get; set; } = x => false;
        public void SetAuthFilter(string username)
        {
            // Matches the username exactly against the Email column.
            Filter = x => x.Email == username;
        }
    }
}
