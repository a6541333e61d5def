using LANBERO.Subscriber.Individual.SQL.Entities;

namespace LANBERO.Subscriber.Individual.API.Providers.QueryExpressions.Interfaces
{
    /// <summary>
    /// Include and filter used when subscribers are read for the owner.
    /// </summary>
    public interface ISubscriberExpression<T> : IIncludeExpression<T> where T : User
    {
    }
}
