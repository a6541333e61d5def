/*
 * Supplies the query pieces for loading organisation users together with their account, password
 * and organisation rows. The filter defaults to admitting every row, and the include chain loads
 * those three navigations. Both members hide the base class's versions with `new`, so callers
 * reach them through this type or its generic interfaces, not through the base type.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;
using LANBERO.Subscriber.Individual.API.Providers.QueryExpressions;
using LANBERO.Subscriber.Individual.API.Providers.QueryExpressions.Interfaces;
using LANBERO.Subscriber.Organisations.SQL.Entities;

namespace LANBERO.Subscriber.Organisations.API.Providers.QueryExpressions;

public class OrganisationSubscriberExpression :
    SubscriberExpression,
    ISubscriberExpression<OrganisationUser>,
    IIncludeExpression<OrganisationUser>
{
    public new Expression<Func<OrganisationUser, bool>> Filter { get; set; } = x => true;

    public new Func<IQueryable<OrganisationUser>, IIncludableQueryable<OrganisationUser, object>> Include
    {
        get => _include;
        set => _include = value;
    }

    /// <summary>
    /// Backing field read and written by `Include`. The `!` only silences the nullable warning on
    /// `Organisation`; it does not change what is loaded.
    /// </summary>
    protected new Func<IQueryable<OrganisationUser>, IIncludableQueryable<OrganisationUser, object>> _include = x => x
        .Include(y => y.UserAccount)
        .Include(y => y.UserPassword)
        .Include(y => y.Organisation!);
}
