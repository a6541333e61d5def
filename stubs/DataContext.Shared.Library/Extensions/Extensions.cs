// Stand-in for the DataContext.Shared.Library library (not served by any registry): maps service results and merges predicates.
using System.Linq.Expressions;
using DataContext.Shared.Library.Interfaces;
using ServiceUtility.Models;

namespace DataContext.Shared.Library.Extensions;

public static class Extensions
{
    public static ServiceResult<TOut> CloneFrom<TIn, TOut>(this ServiceResult<TIn> r, Func<TIn, TOut> map)
    {
        return r.CloneTo(r.Data == null ? default : map(r.Data));
    }

    public static ServiceResult<IPaginate<TOut>> CloneFromList<TIn, TOut>(this ServiceResult<IPaginate<TIn>> r, Func<TIn, TOut> map)
    {
        IPaginate<TOut> page = null;
        if (r.Data != null)
        {
            page = new Paginate<TOut>
            {
                Items = (r.Data.Items ?? new List<TIn>()).Select(map).ToList(),
                Index = r.Data.Index,
                Size = r.Data.Size,
                Count = r.Data.Count,
                Pages = r.Data.Pages
            };
        }

        return r.CloneTo(page);
    }

    public static Expression<Func<T, bool>> Merge<T>(this Expression<Func<T, bool>> a, Expression<Func<T, bool>> b)
    {
        var parameter = a.Parameters[0];
        var right = new ParameterRebinder(b.Parameters[0], parameter).Visit(b.Body);
        return Expression.Lambda<Func<T, bool>>(Expression.AndAlso(a.Body, right), parameter);
    }

    private class ParameterRebinder : ExpressionVisitor
    {
        private readonly ParameterExpression from;
        private readonly ParameterExpression to;

        public ParameterRebinder(ParameterExpression from, ParameterExpression to)
        {
            this.from = from;
            this.to = to;
        }

        protected override Expression VisitParameter(ParameterExpression node)
        {
            return node == from ? to : base.VisitParameter(node);
        }
    }
}
