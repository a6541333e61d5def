using System.Collections.Generic;
using System.Security.Claims;
using System.Threading.Tasks;

namespace LANBERO.Subscriber.Individual
{
    /// <summary>
    /// Extra claims that the claims middlewares add on each request after the role claims.
    /// </summary>
    public interface ICustomClaims
    {
        Task<IList<Claim>> GetCustomClaims();
    }

    /// <summary>
    /// No extra claims are needed by default; the list is always empty.
    /// </summary>
    public class CustomClaims : ICustomClaims
    {
        public Task<IList<Claim>> GetCustomClaims() => Task.FromResult<IList<Claim>>(new List<Claim>());
    }
}
