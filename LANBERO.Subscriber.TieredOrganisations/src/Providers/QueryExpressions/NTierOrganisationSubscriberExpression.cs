/*
 * Supplies the eager-loading and filtering pieces used when querying NTierOrganisationUser rows.
 * The Include delegate loads each user's account, password and organisation, and, through a cast
 * to NTierOrganisation, that organisation's parent company. Filter defaults to a predicate that
 * matches every row.
 */
using LANBERO.Subscriber.Individual.API.Providers.QueryExpressions;
using LANBERO.Subscriber.Individual.API.Providers.QueryExpressions.Interfaces;
using LANBERO.Subscriber.Individual.SQL.Entities;
using LANBERO.Subscriber.TieredOrganisations.SQL.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;
using System.Linq.Expressions;

namespace LANBERO.Subscriber.TieredOrganisations.Providers.QueryExpressions
{
    public class NTierOrganisationSubscriberExpression :
        SubscriberExpression,
        ISubscriberExpression<NTierOrganisationUser>,
        IIncludeExpression<NTierOrganisationUser>
    {
        public Func<IQueryable<NTierOrganisationUser>, IIncludableQueryable<NTierOrganisationUser, object>> Include
        {
            get => _include;
            set => _include = value;
        }

        /// <summary>
        /// The cast inside ThenInclude reaches ParentCompany, which exists only on the derived
        /// organisation type. The delegate lives in a field so that the Include setter can replace
        /// it.
        /// </summary>
        protected Func<IQueryable<NTierOrganisationUser>, IIncludableQueryable<NTierOrganisationUser, object>> _include = x =>
        x.Include(y => y.UserAccount)
            .Include(y => y.UserPassword)
            .Include(y => y.Organisation)
            .ThenInclude(y => ((NTierOrganisation)y).ParentCompany);

        public Expression<Func<NTierOrganisationUser, bool>> Filter { get; set; } = x => true;
    }
}
