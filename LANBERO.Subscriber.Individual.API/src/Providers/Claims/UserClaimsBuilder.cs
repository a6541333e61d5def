/*
 * Base for building a request user's claims: CheckClaims reads the user's id from the
 * NameIdentifier claim and removes the identity's role claims. It then appends the roles a
 * subclass returns from BuildClaims, followed by any claims from an optional ICustomClaims
 * provider.
 */
using Microsoft.AspNetCore.Http;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Claims;
using System.Threading.Tasks;
using LANBERO.Subscriber.Individual.SQL.Entities;
using LANBERO.Subscriber.Individual.Services;

namespace LANBERO.Subscriber.Individual.API.Providers.Claims
{
    public abstract class UserClaimsBuilder
    {
        protected async Task CheckClaims<T>(HttpContext context, UserServiceBase<T> userService, ICustomClaims customClaims) where T : User
        {
            if (context.User.Identity != null && context.User.Identity.IsAuthenticated)
            {
                // A missing or unparseable NameIdentifier leaves id as Guid.Empty, and BuildClaims
                // is still called with that value.
                _ = Guid.TryParse(context.User.Claims.FirstOrDefault(c => c.Type == ClaimTypes.NameIdentifier)?.Value ?? "", out var id);

                // Runs before BuildClaims, so the roles added below are not themselves removed.
                TransformClaims(context);

                var claims = await BuildClaims(id, userService);
                ((ClaimsIdentity)context.User.Identity).AddClaims(claims);

                if (customClaims != null)
                {
                    var claimList = await customClaims.GetCustomClaims();
                    ((ClaimsIdentity)context.User.Identity).AddClaims(claimList);
                }
            }
        }

        protected abstract Task<IList<Claim>> BuildClaims<T>(Guid id, UserServiceBase<T> userService) where T : User;

        public void TransformClaims(HttpContext context)
        {
            if (context.User.Identity == null)
                return;

            // ToList takes a snapshot, so removing claims inside the loop does not change the
            // sequence being enumerated.
            List<Claim> roles = ((ClaimsIdentity)context.User.Identity).Claims.Where(
                c => c.Type == ClaimTypes.Role).Select(c => c).ToList();

            if (roles != null)
            {
                foreach (Claim role in roles)
                {
                    // The search also covers the role claim itself, so each role claim in the
                    // snapshot is matched and removed.
                    Claim? dupCheck = ((ClaimsIdentity)context.User.Identity).Claims.FirstOrDefault(x => x.Type == role.Type && x.Value == role.Value);
                    if (dupCheck != null)
                    {
                        ((ClaimsIdentity)context.User.Identity).RemoveClaim(role);
                    }
                }
            }
        }
    }
}
