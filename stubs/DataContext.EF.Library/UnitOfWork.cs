// Stand-in for the DataContext.EF.Library library (not served by any registry): saves the changes of one database context.
using DataContext.EF.Library.Interfaces;
using Microsoft.EntityFrameworkCore;

namespace DataContext.EF.Library;

public class UnitOfWork<TContext> : IUnitOfWork<TContext> where TContext : DbContext
{
    public UnitOfWork(TContext context)
    {
        Context = context;
    }

    public TContext Context { get; }

    public Task<int> SaveChangesAsync()
    {
        return Context.SaveChangesAsync();
    }
}
