/*
 * Holds the default query shape used to load users, so that each loaded user comes with its
 * account and password records.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;
using LANBERO.Subscriber.Individual.API.Providers.QueryExpressions.Interfaces;
using LANBERO.Subscriber.Individual.SQL.Entities;

namespace LANBERO.Subscriber.Individual.API.Providers.QueryExpressions
{
    public class SubscriberExpression : ISubscriberExpression<User>
    {
        public Func<IQueryable<User>, IIncludableQueryable<User, object>> Include
        {
            get => _include;
            set => _include = value;
        }

        /// <summary>
        /// Without these includes, UserAccount and UserPassword would not be loaded with the user.
        /// </summary>
        protected Func<IQueryable<User>, IIncludableQueryable<User, object>> _include = (x)=> x.Include(x => x.UserAccount).Include(x => x.UserPassword);
        /// <summary>
        /// The default filter matches every user.
        /// </summary>
        public System.Linq.Expressions.Expression<Func<User, bool>> Filter { get; set; } = x => true;
    }
}
