// Stand-in for the DataContext.Shared.Library library (not served by any registry): what a fetch filters, includes, orders and joins.
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore.Query;

namespace DataContext.Shared.Library.CRUD;

public class CRUDRepositoryParameter<T>
{
    public Expression<Func<T, bool>> Filter { get; set; }

    public Func<IQueryable<T>, IIncludableQueryable<T, object>> Include { get; set; }

    public Func<IQueryable<T>, IOrderedQueryable<T>> OrderBy { get; set; }

    public JoinContextBase<T> JoinContext { get; set; }
}
