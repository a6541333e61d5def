// Stand-in for the Data.SQL.Service library (not served by any registry): creates, fetches, counts and patches entities of one type.
using System.Linq.Expressions;
using Data.SQL.Client.Operations.Parameters;
using Data.SQL.Entity;
using DataContext.EF.Library;
using DataContext.EF.Library.Interfaces;
using DataContext.Shared.Library.CRUD;
using DataContext.Shared.Library.Interfaces;
using Microsoft.AspNetCore.JsonPatch;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;
using ServiceUtility.Models;

namespace Data.SQL.Service;

public class ServiceComponent<T> where T : class
{
    private readonly IUnitOfWork<EntityDatabaseContext> unitOfWork;

    public ServiceComponent(IUnitOfWork<EntityDatabaseContext> unitOfWork)
    {
        this.unitOfWork = unitOfWork;
    }

    private EntityDatabaseContext Context => unitOfWork.Context;

    public virtual async Task<ServiceResult<Guid>> CreateAsync(T entity)
    {
        var result = new ServiceResult<Guid>();
        if (entity == null)
        {
            return result.AddError(new ServiceResultError { Code = "INVALID", Description = "No entity given." });
        }

        if (entity is EntityBase { Id: var id } && id != Guid.Empty)
        {
            // Already stored: save its changes instead of inserting it again.
            if (Context.Entry(entity).State == EntityState.Detached)
            {
                Context.Update(entity);
            }
        }
        else
        {
            Context.Add(entity);
        }

        var error = await SaveAsync();
        if (error != null)
        {
            return result.AddError(error);
        }

        result.SetData(entity is EntityBase saved ? saved.Id : Guid.Empty);
        return result;
    }

    public async Task<ServiceResult<T>> GetAsync(Expression<Func<T, bool>> filter, Func<IQueryable<T>, IIncludableQueryable<T, object>> include = null)
    {
        return Single(await Query(filter, include, null).FirstOrDefaultAsync());
    }

    public Task<ServiceResult<T>> GetAsync(Guid id)
    {
        return GetAsync(x => EF.Property<Guid>(x, nameof(EntityBase.Id)) == id);
    }

    public async Task<ServiceResult<T>> GetAsync(FetchOperationParameter<T> parameter)
    {
        var p = parameter?.Parameter ?? new CRUDRepositoryParameter<T>();
        var row = await Query(p.Filter, p.Include, p.OrderBy).FirstOrDefaultAsync();
        if (row != null && p.JoinContext != null)
        {
            // EF cannot translate the join's delegates, so the join runs on the fetched row.
            row = p.JoinContext.Apply(new[] { row }).FirstOrDefault();
        }

        return Single(row);
    }

    public async Task<ServiceResult<IPaginate<T>>> GetAsync(FetchPagedOperationParameter<T> parameter)
    {
        var p = parameter.Parameter ?? new CRUDRepositoryParameter<T>();
        var page = Math.Max(parameter.Page, 1);
        var size = parameter.Size;

        var count = await Query(p.Filter, null, null).CountAsync();
        IEnumerable<T> rows = await Query(p.Filter, p.Include, p.OrderBy).Skip((page - 1) * size).Take(size).ToListAsync();
        if (p.JoinContext != null)
        {
            rows = p.JoinContext.Apply(rows);
        }

        var result = new ServiceResult<IPaginate<T>>();
        result.SetData(new Paginate<T>
        {
            Items = rows.ToList(),
            Index = page,
            Size = size,
            Count = count,
            Pages = size > 0 ? (count + size - 1) / size : 0
        });
        return result;
    }

    public Task<int> GetCount(Expression<Func<T, bool>> filter)
    {
        return Query(filter, null, null).CountAsync();
    }

    public async Task<ServiceResult<bool>> PatchAsync(T entity, object values)
    {
        var result = new ServiceResult<bool>();
        if (entity == null)
        {
            return result.AddError(new ServiceResultError { Code = "NOT_FOUND", Description = "Record not found." });
        }

        if (values != null)
        {
            var entityType = entity.GetType();
            foreach (var source in values.GetType().GetProperties().Where(x => x.CanRead))
            {
                var target = entityType.GetProperty(source.Name);
                var value = source.GetValue(values);
                if (target == null || !target.CanWrite || (value != null && !target.PropertyType.IsInstanceOfType(value)))
                {
                    continue;
                }

                target.SetValue(entity, value);
            }
        }

        return await SavePatched(entity, result);
    }

    public async Task<ServiceResult<bool>> PatchAsync(T entity, JsonPatchDocument<T> patch)
    {
        var result = new ServiceResult<bool>();
        if (entity == null)
        {
            return result.AddError(new ServiceResultError { Code = "NOT_FOUND", Description = "Record not found." });
        }

        patch?.ApplyTo(entity, e => result.Errors.Add(new ServiceResultError { Code = "PATCH", Description = e.ErrorMessage }));
        if (result.Errors.Count > 0)
        {
            return result;
        }

        return await SavePatched(entity, result);
    }

    public DbSet<TEntity> GetDbSet<TEntity>() where TEntity : class
    {
        return Context.Set<TEntity>();
    }

    private IQueryable<T> Query(
        Expression<Func<T, bool>> filter,
        Func<IQueryable<T>, IIncludableQueryable<T, object>> include,
        Func<IQueryable<T>, IOrderedQueryable<T>> orderBy)
    {
        IQueryable<T> query = Context.Set<T>();
        if (include != null)
        {
            query = include(query);
        }

        if (filter != null)
        {
            query = query.Where(filter);
        }

        if (orderBy != null)
        {
            query = orderBy(query);
        }

        return query;
    }

    private static ServiceResult<T> Single(T row)
    {
        var result = new ServiceResult<T>();
        if (row == null)
        {
            return result.AddError(new ServiceResultError { Code = "NOT_FOUND", Description = "Record not found." });
        }

        result.SetData(row);
        return result;
    }

    private async Task<ServiceResult<bool>> SavePatched(T entity, ServiceResult<bool> result)
    {
        if (Context.Entry(entity).State == EntityState.Detached)
        {
            Context.Update(entity);
        }

        var error = await SaveAsync();
        if (error != null)
        {
            return result.AddError(error);
        }

        result.SetData(true);
        return result;
    }

    /// <summary>Saves; on a database error forgets the entries that failed and answers the innermost message.</summary>
    private async Task<ServiceResultError> SaveAsync()
    {
        try
        {
            await unitOfWork.SaveChangesAsync();
            return null;
        }
        catch (DbUpdateException ex)
        {
            var failed = ex.Entries.Concat(Context.ChangeTracker.Entries().Where(e => e.State == EntityState.Added)).ToList();
            foreach (var entry in failed)
            {
                entry.State = EntityState.Detached;
            }

            Exception inner = ex;
            while (inner.InnerException != null)
            {
                inner = inner.InnerException;
            }

            return new ServiceResultError { Code = "DB_ERROR", Description = inner.Message };
        }
    }
}
