// Stand-in for the DataContext.EF.Library library (not served by any registry): the unit of work over one database context.
using Microsoft.EntityFrameworkCore;

namespace DataContext.EF.Library.Interfaces;

public interface IUnitOfWork<TContext> where TContext : DbContext
{
    TContext Context { get; }

    Task<int> SaveChangesAsync();
}
