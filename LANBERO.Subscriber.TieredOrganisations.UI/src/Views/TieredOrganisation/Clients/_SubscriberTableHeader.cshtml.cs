/*
 * Renders the static header row of the subscriber table as a single literal. It reads no model and
 * writes no dynamic values. Its labels name, in order, the cells that _SubscriberItemRow writes:
 * contact, organisation, users, sub clients, verification icons, created date, organisation type,
 * and an empty tools column. Warning 1591 is turned off for the file.
 */
#pragma warning disable 1591

namespace LANBERO.Subscriber.TieredOrganisations.Views.TieredOrganisation.Clients
{
    #line hidden
    using System;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
#nullable restore
#line 1 "/Views/_ViewImports.cshtml"
using Microsoft.AspNetCore.Razor;

#line default
#line hidden
#nullable disable
#nullable restore
#line 2 "/Views/_ViewImports.cshtml"
using Microsoft.AspNetCore.Mvc.Razor;

#line default
#line hidden
#nullable disable
#nullable restore
#line 3 "/Views/_ViewImports.cshtml"
using Microsoft.AspNetCore.Mvc.Rendering;

#line default
#line hidden
#nullable disable
#nullable restore
#line 4 "/Views/_ViewImports.cshtml"
using Microsoft.AspNetCore.Mvc.ViewFeatures;

#line default
#line hidden
#nullable disable
    /// <summary>
    /// Hashes of this header's source file and of the shared _ViewImports.cshtml, so a change to
    /// either file can be detected.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA256", @"2b87b05d6fa157ea8d18fae663e345f4306c8fd9732e5e4f22006eda9e760b25", @"/Views/TieredOrganisation/Clients/_SubscriberTableHeader.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA256", @"6e1f5b632df679c51e8d6a94720d20ff80560a16ee51cc050c4c011ff060a8b4", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/TieredOrganisation/Clients/_SubscriberTableHeader.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_TieredOrganisation_Clients__SubscriberTableHeader : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<object>
    {
        #pragma warning disable 1998
        /// <summary>
        /// The whole header comes from one WriteLiteral call, so the output is identical on every
        /// render. Warning 1998 is turned off because the async method has no await.
        /// </summary>
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
            // Adding, removing or reordering a label here must be matched in _SubscriberItemRow,
            // or the row cells will sit under the wrong headings. The final tools cell is left
            // empty to sit above each row's action menu.
            WriteLiteral(@"
<div class=""nk-tb-item nk-tb-head"">
    <div class=""nk-tb-col""><span class=""sub-text"">Contact</span></div>
    <div class=""nk-tb-col tb-col-mb""><span class=""sub-text"">Organisation</span></div>
    <div class=""nk-tb-col tb-col-mb""><span class=""sub-text"">Users</span></div>
    <div class=""nk-tb-col tb-col-mb""><span class=""sub-text"">Sub Clients</span></div>
    <div class=""nk-tb-col tb-col-lg""><span class=""sub-text"">Verified</span></div>
    <div class=""nk-tb-col tb-col-lg""><span class=""sub-text"">Created</span></div>
    <div class=""nk-tb-col tb-col-mb""><span class=""sub-text"">Org Type</span></div>
    <div class=""nk-tb-col nk-tb-col-tools text-end"">
    </div>
</div><!-- .nk-tb-item -->");
        }
        #pragma warning restore 1998
        /// <summary>
        /// The page activator sets these properties before rendering. This header never uses them.
        /// </summary>
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.ViewFeatures.IModelExpressionProvider ModelExpressionProvider { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IUrlHelper Url { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.IViewComponentHelper Component { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IJsonHelper Json { get; private set; }
        [global::Microsoft.AspNetCore.Mvc.Razor.Internal.RazorInjectAttribute]
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<dynamic> Html { get; private set; }
    }
}
#pragma warning restore 1591
