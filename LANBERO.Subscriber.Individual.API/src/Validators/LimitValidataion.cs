/*
 * Declares an abstract limit check over an HttpContext. Subclasses implement AcquireLease,
 * HasAttribute, VerifyLimit and GetResource, while UpdateStatisrics is an optional, empty
 * override.
 */
using Microsoft.AspNetCore.Http;
using System.Threading.Tasks;

namespace LANBERO.Subscriber.Individual.API.Validators
{
    public abstract class LimitValidataion
    {
        public abstract Task<bool> AcquireLease(HttpContext context);

        public abstract bool HasAttribute(HttpContext context);

        protected abstract bool VerifyLimit(HttpContext context);

        protected abstract string GetResource(HttpContext context);

        public virtual void UpdateStatisrics(HttpContext context) { }
    }
}
