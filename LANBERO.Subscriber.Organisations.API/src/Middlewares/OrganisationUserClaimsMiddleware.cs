/*
 * Adds role claims for organisation users on each request and then passes the request on, using
 * CheckClaims from UserClaimsBuilder. BuildClaims loads the user together with its account,
 * password and the organisation's management team. A failed load or a missing user gives no roles.
 * The OWNER role comes from comparing the id with the "SiteSettings:OwnerId" setting. A user who
 * is both the owner and the team's admin gets OWNER, USER and SUBSCRIPTION.
 */
using System.Security.Claims;
using Microsoft.EntityFrameworkCore;
using LANBERO.Subscriber.Extensions;
using LANBERO.Subscriber.Individual;
using LANBERO.Subscriber.Individual.API.Providers.Claims;
using LANBERO.Subscriber.Individual.Services;
using LANBERO.Subscriber.Organisations.Services;
using LANBERO.Subscriber.UserSession;

namespace LANBERO.Subscriber.Organisations.API.Middlewares
{
    public class OrganisationUserClaimsMiddleware : UserClaimsBuilder
    {
        private readonly RequestDelegate next;

        public OrganisationUserClaimsMiddleware(RequestDelegate next)
        {
            this.next = next;
        }

        public async Task InvokeAsync(HttpContext context, OrganisationUserService userService, ICustomClaims customClaims)
        {
            await CheckClaims(context, userService, customClaims);

            await next(context);
        }

        /// <summary>
        /// OWNER comes from the settings; the organisation's admin also gets USER and SUBSCRIPTION.
        /// </summary>
        protected override async Task<IList<Claim>> BuildClaims<T>(Guid id, UserServiceBase<T> userService)
        {
            var claims = new List<Claim>();

            // A user service of any other type gives an empty claim list.
            if (userService is OrganisationUserService service)
            {
                var result = await service.GetAsync(x => x.Id == id, x => x.Include(y => y.UserAccount).Include(y => y.UserPassword).Include(y => y.Organisation.ManagementTeam));

                if (result.Data is not null && result.Succeeded)
                {
                    // A missing or unparsable OwnerId setting means no user gets OWNER.
                    if (Guid.TryParse(IdentityUserSession.Context.GetConfigValue("SiteSettings:OwnerId"), out var ownerId) && id == ownerId)
                    {
                        claims.Add(new Claim(ClaimTypes.Role, "OWNER"));
                    }

                    // Because of the null-conditional chain and "== true", a user without an
                    // organisation or management team counts as not being the admin.
                    if (result.Data.Organisation?.ManagementTeam?.AdminUserId.Equals(id) == true)
                    {
                        claims.Add(new Claim(ClaimTypes.Role, "USER"));
                        claims.Add(new Claim(ClaimTypes.Role, "SUBSCRIPTION"));
                    }
                }
            }

            return claims;
        }
    }
}
