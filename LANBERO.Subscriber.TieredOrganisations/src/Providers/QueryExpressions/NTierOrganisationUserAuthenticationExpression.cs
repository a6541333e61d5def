using System.Linq.Expressions;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;
using LANBERO.Subscriber.Individual.API.Providers.QueryExpressions.Interfaces;
using LANBERO.Subscriber.TieredOrganisations.SQL.Entities;

namespace LANBERO.Subscriber.TieredOrganisations.Providers.QueryExpressions
{
    /// <summary>
    /// Lookup used at sign-in for tiered organisation users; nobody matches until SetAuthFilter is
    /// called.
    /// </summary>
    public class NTierOrganisationUserAuthenticationExpression : IUserAuthenticationExpression<NTierOrganisationUser>
    {
        public Expression<Func<NTierOrganisationUser, bool>> Filter { get; set; } = x => false;

        /// <summary>
        /// The organisation and its management team are loaded for the token's organisation claims.
        /// </summary>
        public Func<IQueryable<NTierOrganisationUser>, IIncludableQueryable<NTierOrganisationUser, object>> Include { get; set; } = x => x
            .Include(y => y.Organisation)
                .ThenInclude(y => y.ManagementTeam)
            .Include(y => y.UserAccount)
            .Include(y => y.UserPassword);

        public void SetAuthFilter(string username)
        {
            Filter = x => x.Email == username;
        }
    }
}
