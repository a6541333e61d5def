using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ApplicationModels;
using Microsoft.AspNetCore.Mvc.Authorization;
using System.Linq;

namespace LANBERO.Subscriber.API
{
	/// <summary>
	/// Add auth to all classes controller attribute
	/// </summary>
	public class AddAuthorizeFilterApiConvention : IControllerModelConvention
	{
		/// <summary>
		/// Auth policy
		/// </summary>
        private readonly AuthorizationPolicy policy;

		/// <summary>
		/// C-tor
		/// </summary>
		/// <param name="policy"></param>
        public AddAuthorizeFilterApiConvention(AuthorizationPolicy policy)
        {
            this.policy = policy;
        }

		/// <summary>
		/// Apply convention
		/// </summary>
		/// <param name="controller"></param>
        public void Apply(ControllerModel controller)
        {
            // Only controllers carrying ApiControllerAttribute directly get the filter;
            // controllers without it, such as MVC view controllers, keep whatever authorization
            // they declare themselves.
            if (controller.Attributes.OfType<ApiControllerAttribute>().Any())
            {
                // The one shared policy instance is wrapped in a new filter for each matching
                // controller, so every action on it must satisfy this policy before running.
                controller.Filters.Add(new AuthorizeFilter(this.policy));
            }
        }

    }
}
