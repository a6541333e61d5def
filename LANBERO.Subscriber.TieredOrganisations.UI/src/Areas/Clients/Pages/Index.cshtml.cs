/*
 * Razor page that fetches the caller's clients from the API and keeps them for the view. It sends
 * a GET to the clients URL through the named portal HttpClient, forwarding the caller's
 * Authorization header. The call is cancelled when the browser's request is aborted. A failure
 * status from the API is returned as the page's own status, and on success the items of the
 * paginated ServiceResult replace Clients.
 */
using System.Net.Http;
using System.Net.Http.Json;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.RazorPages;
using DataContext.Shared.Library.Interfaces;
using ServiceUtility.Models;
using LANBERO.Subscriber.Individual.Models.Constants;
using LANBERO.Subscriber.TieredOrganisations.Constants;
using LANBERO.Subscriber.TieredOrganisations.ViewModels;

namespace LANBERO.Subscriber.TieredOrganisations.Areas.Clients.Pages
{
    /// <summary>
    /// Lists the caller's clients as the API's api/clients returns them (its first page).
    /// </summary>
    public class IndexModel : PageModel
    {
        private readonly IHttpClientFactory httpClientFactory;

        public IndexModel(IHttpClientFactory httpClientFactory)
        {
            this.httpClientFactory = httpClientFactory;
        }

        /// <summary>
        /// Clients starts as an empty list, so the view can loop over it even when no data comes
        /// back.
        /// </summary>
        public IList<TieredOrganisationSubscriberViewModel> Clients { get; private set; } = new List<TieredOrganisationSubscriberViewModel>();

        public async Task<IActionResult> OnGetAsync()
        {
            var client = httpClientFactory.CreateClient(UserIdentiyAPIConstants.PORTAL_API_CLIENT_NAME);
            using var request = new HttpRequestMessage(HttpMethod.Get, TieredOrganisationAPIConstants.CLIENTS_API_URL);
            // The API accepts the same token the caller signed in to this UI with.
            request.Headers.TryAddWithoutValidation("Authorization", Request.Headers.Authorization.ToString());

            using var response = await client.SendAsync(request, HttpContext.RequestAborted);
            if (!response.IsSuccessStatusCode)
            {
                // For example, a 401 from the API makes this page answer 401 without rendering.
                return StatusCode((int)response.StatusCode);
            }

            var result = await response.Content.ReadFromJsonAsync<ServiceResult<Paginate<TieredOrganisationSubscriberViewModel>>>(HttpContext.RequestAborted);
            // A null result, Data or Items keeps the empty list.
            Clients = result?.Data?.Items ?? Clients;

            return Page();
        }
    }
}
