/*
 * Builds the lookup used to sign in an organisation user by email. It loads the organisation with
 * its management team, plus the user's account and password, which includes the data the
 * site_admin claim reads. The filter starts as always-false, so SetAuthFilter must run before the
 * query or no user matches.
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

public class OrganisationUserAuthenticationExpression :
    UserAuthenticationExpression,
    IUserAuthenticationExpression<OrganisationUser>,
    IIncludeExpression<OrganisationUser>
{
    public new Expression<Func<OrganisationUser, bool>> Filter { get; set; } = x => false;

    public new Func<IQueryable<OrganisationUser>, IIncludableQueryable<OrganisationUser, object>> Include { get; set; } = x => x
        .Include(y => y.Organisation!)
            .ThenInclude(y => y.ManagementTeam!)
        .Include(y => y.UserAccount)
        .Include(y => y.UserPassword);

    public void SetAuthFilter(string username)
    {
        // Replaces the whole filter, so calling this again switches to the new username rather
        // than combining both.
        Filter = x => x.Email == username;
    }
}
