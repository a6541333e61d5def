/*
 * For each request, gives an authenticated user role claims before the rest of the pipeline runs:
 * InvokeAsync has the base class's CheckClaims remove the identity's role claims and call back
 * into BuildClaims, then passes the request on. BuildClaims looks the user up by id and grants
 * roles from that lookup and from a configured owner id.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Http;
using LANBERO.Subscriber.Individual.Services;
using System;
using LANBERO.Subscriber.Individual.SQL.Entities;
using LANBERO.Subscriber.Extensions;
using LANBERO.Subscriber.UserSession;
using Microsoft.EntityFrameworkCore;
using System.Collections.Generic;
using LANBERO.Subscriber.Individual.API.Providers.Claims;
using System.Threading.Tasks;

namespace LANBERO.Subscriber.Individual.API.Middlewares
{
    public class BasicUserClaimsMiddleware : UserClaimsBuilder
    {
        private readonly RequestDelegate next;

        public BasicUserClaimsMiddleware(RequestDelegate next)
        {
            this.next = next;
        }

        public async Task InvokeAsync(HttpContext context, UserService userService, ICustomClaims customClaims)
        {
            await CheckClaims(context, userService, customClaims);
            // Runs even for unauthenticated requests, because CheckClaims changes only
            // authenticated identities.
            await next(context);
        }

        protected override async Task<IList<Claim>> BuildClaims<T>(Guid id, UserServiceBase<T> userService)
        {
            List<Claim> claims = new();

            var result = await userService.GetAsync(x => x.Id == id, u => u
                .Include(y => y.UserAccount)
                .Include(y => y.UserPassword));

            if (result.Data != null && result.Succeeded)
            {
                // If the setting is missing or not a Guid, OWNER is never granted, but
                // SUBSCRIPTION still can be.
                if (Guid.TryParse(IdentityUserSession.Context.GetConfigValue("SiteSettings:OwnerId"), out Guid ownerId))
                {
                    if (id == ownerId)
                        claims.Add(new Claim(ClaimTypes.Role, "OWNER"));
                }

                if (result.Data.Id.Equals(id))
                    claims.Add(new Claim(ClaimTypes.Role, "SUBSCRIPTION"));
            }

            return claims;
        }
    }
}
