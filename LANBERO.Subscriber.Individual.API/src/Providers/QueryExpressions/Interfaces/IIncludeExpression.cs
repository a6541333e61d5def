/*
 * Describes an Entity Framework Core query as an include step plus a filter expression. The user
 * variant adds a setter that builds that filter from a username.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore.Query;
using LANBERO.Subscriber.Individual.SQL.Entities;

namespace LANBERO.Subscriber.Individual.API.Providers.QueryExpressions.Interfaces
{
    public interface IIncludeExpression<T>
    {
        Func<IQueryable<T>, IIncludableQueryable<T, object>> Include { get; set; }
        Expression<Func<T, bool>> Filter { get; set; }
    }

    public interface IUserAuthenticationExpression<T> : IIncludeExpression<T> where T : User
    {
        void SetAuthFilter(string username);
    }
}
