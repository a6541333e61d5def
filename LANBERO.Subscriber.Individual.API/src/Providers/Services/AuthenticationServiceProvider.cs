/*
 * Builds the authentication handler chain in a fixed order: user found, account active, password
 * check, then token building. Only the token builder is given the injected claims provider.
 */
using LANBERO.Subscriber.Individual.API.Handlers.AuthenticationHandlers;
using LANBERO.Subscriber.Individual.API.Handlers.AuthenticationHandlers.Interfaces;
using LANBERO.Subscriber.Individual.API.Providers.Services.Interfaces;
using System;

namespace LANBERO.Subscriber.Individual.API.Providers.Services
{
    public class AuthenticationServiceProvider : IAuthenticationServiceProvider
    {
        private readonly TokenBuilderClaimsProvider tokenBuilderClaimsProvider;

        public AuthenticationServiceProvider(TokenBuilderClaimsProvider tokenBuilderClaimsProvider)
        {
            this.tokenBuilderClaimsProvider = tokenBuilderClaimsProvider ?? throw new ArgumentNullException(nameof(tokenBuilderClaimsProvider));
        }
        /// <summary>
        /// Each call creates fresh handler instances, so handler objects are not reused between
        /// calls. The SetNext calls link them in the order they are written.
        /// </summary>
        public IAuthenticationHandler GetAuthenticationHandler() => new VerifyUserFound()
            .SetNext(new VerifyAccountActive())
            .SetNext(new VerifyPassword())
            .SetNext(new UserTokenBuilder(tokenBuilderClaimsProvider));
    }
}
