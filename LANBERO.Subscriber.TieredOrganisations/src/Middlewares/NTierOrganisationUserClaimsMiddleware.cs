/*
 * Works out role claims for a signed-in user of a tiered organisation inside the ASP.NET Core
 * request pipeline. Each request first goes through the inherited claim check with the scoped user
 * service and custom claims, and only then moves on to the next middleware. The BuildClaims
 * override loads the user together with its organisation and grants roles from the configured
 * owner id, admin status, parent link and type flags.
 */
using Data.SQL.Entity;
using Data.SQL.Service;
using Microsoft.AspNetCore.Http;
using Microsoft.EntityFrameworkCore;
using System.Security.Claims;
using LANBERO.Subscriber.Extensions;
using LANBERO.Subscriber.Individual;
using LANBERO.Subscriber.Individual.Services;
using LANBERO.Subscriber.Organisations.SQL.Entities;
using LANBERO.Subscriber.TieredOrganisations.Enums;
using LANBERO.Subscriber.TieredOrganisations.Services;
using LANBERO.Subscriber.TieredOrganisations.SQL.Entities;

namespace LANBERO.Subscriber.TieredOrganisations.Middlewares
{
    public class NTierOrganisationUserClaimsMiddleware : Individual.API.Providers.Claims.UserClaimsBuilder
    {
        private readonly RequestDelegate next;

        public NTierOrganisationUserClaimsMiddleware(RequestDelegate next)
        {
            this.next = next;
        }

        public async Task InvokeAsync(HttpContext context, NTierOrganisationUserService userService, ICustomClaims customClaims)
        {
            // The base check runs before next is invoked, so middleware later in the pipeline
            // always runs after it.
            await base.CheckClaims(context, userService, customClaims);
            
            await next.Invoke(context);
        }

        protected override async Task<IList<Claim>> BuildClaims<T>(Guid id, UserServiceBase<T> userService)
        {
            var claims = new List<Claim>();
            // Any other user service type gets an empty claim list.
            if (userService is NTierOrganisationUserService service)
            {
                // The includes load the management team and parent company, which the admin and
                // parent checks below read.
                var result = await service.GetAsync(x => x.Id == id, x => x.Include(y => y.UserAccount).Include(y => y.UserPassword).Include(y => y.Organisation.ManagementTeam).Include(y => ((NTierOrganisation)y.Organisation).ParentCompany));
                if (result.Data is not null && result.Succeeded)
                {
                    // A missing or unparsable owner id simply grants no OWNER role; this check
                    // does not depend on admin status.
                    if ((Guid.TryParse(UserSession.IdentityUserSession.Context.GetConfigValue("SiteSettings:OwnerId"), out var ownerId) && id == ownerId)) { claims.Add(new Claim(ClaimTypes.Role, "OWNER")); }
                    
                    // Comparing with true treats a null organisation or team as not admin.
                    if (result.Data.Organisation?.ManagementTeam?.AdminUserId.Equals(id) == true)
                    {
                        claims.Add(new Claim(ClaimTypes.Role, "USER"));
                        var organisation = result.Data.Organisation as NTierOrganisation;
                        if(organisation is not null)
                        {
                            // Only a top-level organisation gets SUBSCRIPTION, where both the
                            // navigation and the foreign key are empty.
                            if(organisation.ParentCompany is null && !organisation.ParentCompanyId.HasValue)
                            {
                                claims.Add(new Claim(ClaimTypes.Role, "SUBSCRIPTION"));
                            }
                            // This is a bit test, so any type that includes the ControllerManager
                            // flag among others still matches.
                            if(((int)organisation.SubscriberTypeId & (int)OrganisationTypeId.ControllerManager) != 0)
                            {
                                claims.Add(new Claim(ClaimTypes.Role, "CLIENT"));
                            }
                        }
                    }
                }
            }
            return claims;
        }
    }
}
