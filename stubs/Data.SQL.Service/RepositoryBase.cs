// Stand-in for the Data.SQL.Service library (not served by any registry): counts entities of one type.
using System.Linq.Expressions;
using DataContext.EF.Library;
using DataContext.EF.Library.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace Data.SQL.Service;

public class RepositoryBase<T> where T : class
{
    private readonly IUnitOfWork<EntityDatabaseContext> unitOfWork;

    public RepositoryBase(IUnitOfWork<EntityDatabaseContext> unitOfWork)
    {
        this.unitOfWork = unitOfWork;
    }

    public Task<int> GetCount(Expression<Func<T, bool>> filter)
    {
        IQueryable<T> query = unitOfWork.Context.Set<T>();
        return filter == null ? query.CountAsync() : query.CountAsync(filter);
    }
}
