using Microsoft.AspNetCore.Razor.Hosting;
using LANBERO.Subscriber.TieredOrganisations.Areas;
using LANBERO.Subscriber.TieredOrganisations.Views.TieredOrganisation.Clients;

// The precompiled views of this part, under the paths the view engine finds them by.
[assembly: RazorCompiledItem(typeof(Views_TieredOrganisation_Clients__SubscriberItemRow), "mvc.1.0.view", "/Views/TieredOrganisation/Clients/_SubscriberItemRow.cshtml")]
[assembly: RazorCompiledItem(typeof(Views_TieredOrganisation_Clients__SubscriberTableHeader), "mvc.1.0.view", "/Views/TieredOrganisation/Clients/_SubscriberTableHeader.cshtml")]
[assembly: RazorCompiledItem(typeof(Areas__ViewImports), "mvc.1.0.view", "/Areas/_ViewImports.cshtml")]
[assembly: RazorCompiledItem(typeof(Areas__ViewStart), "mvc.1.0.view", "/Areas/_ViewStart.cshtml")]
