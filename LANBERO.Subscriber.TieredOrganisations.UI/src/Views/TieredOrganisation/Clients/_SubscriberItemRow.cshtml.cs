/*
 * Renders one table row for a TieredOrganisationSubscriberViewModel. The row holds an avatar with
 * initials and a colour class, the contact name and email, the organisation name, the user and
 * client counts, three status icons, the creation date, an organisation type badge and an action
 * menu. ExecuteAsync writes literal markup and encoded model values strictly in document order, so
 * the cells line up with the labels of _SubscriberTableHeader only while both keep the same column
 * order. The private GetIcon helper turns each status flag into icon classes.
 */
#pragma warning disable 1591

namespace LANBERO.Subscriber.TieredOrganisations.Views.TieredOrganisation.Clients
{
    #line hidden
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    using LANBERO.Subscriber.Individual.Models.ViewModels;
    using LANBERO.Subscriber.Organisations.Models.ViewModels;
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
#nullable restore
#line 1 "/Views/TieredOrganisation/Clients/_SubscriberItemRow.cshtml"
using Utilities.Extensions;

#line default
#line hidden
#nullable disable
    /// <summary>
    /// Hashes of the row's source file and of the shared _ViewImports.cshtml, so a change to either
    /// file can be detected.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA256", @"2da8c10c5ec41b7ca4fee76445caaabe2963b6533257a3908dd8585b3247a08b", @"/Views/TieredOrganisation/Clients/_SubscriberItemRow.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA256", @"6e1f5b632df679c51e8d6a94720d20ff80560a16ee51cc050c4c011ff060a8b4", @"/Views/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Views/TieredOrganisation/Clients/_SubscriberItemRow.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Views_TieredOrganisation_Clients__SubscriberItemRow : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<LANBERO.Subscriber.TieredOrganisations.ViewModels.TieredOrganisationSubscriberViewModel>
    {
        #pragma warning disable 1998
        /// <summary>
        /// Each Write and WriteLiteral call appends to the page output in turn. Moving or removing
        /// a call moves or removes that piece of markup.
        /// </summary>
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
            WriteLiteral(@"
");
#nullable restore
#line 6 "/Views/TieredOrganisation/Clients/_SubscriberItemRow.cshtml"

    // A single ColorSelectorUtil instance is created for each render and used twice: for the
    // avatar's class and for the badge's class.
    var colorSelector = new Utility.ColorSelectorUtil();

#line default
#line hidden
#nullable disable
            WriteLiteral(@"

<div class=""nk-tb-item"">

    <div class=""nk-tb-col"">
        <a");
            // An attribute is written as its prefix, then its value parts, then its suffix. The
            // last argument of BeginWriteAttribute is the number of parts that follow before
            // EndWriteAttribute, here two. The other integers are positions and lengths in the
            // .cshtml source. For example, an Id of 42 yields href="/clients/edit/42".
            BeginWriteAttribute("href", " href=\"", 451, "\"", 481, 2);
            WriteAttributeValue("", 458, "/clients/edit/", 458, 14, true);
#nullable restore
#line 12 "/Views/TieredOrganisation/Clients/_SubscriberItemRow.cshtml"
// A non-literal part is HTML-encoded as it is written, so the Id reaches the link as text, not as
// markup.
WriteAttributeValue("", 472, Model.Id, 472, 9, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(">\n            <div class=\"user-card\">\n                <div");
            // The three parts give class="user-avatar sq X", where X is the GetColor result. Every
            // part after the first is written with a single-space prefix.
            BeginWriteAttribute("class", " class=\"", 540, "\"", 607, 3);
            WriteAttributeValue("", 548, "user-avatar", 548, 11, true);
            WriteAttributeValue(" ", 559, "sq", 560, 3, true);
#nullable restore
#line 14 "/Views/TieredOrganisation/Clients/_SubscriberItemRow.cshtml"
// The same GetColor call is made for the badge further down, using the same OrganisationType.
WriteAttributeValue(" ", 562, colorSelector.GetColor(Model.OrganisationType), 563, 44, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(">\n                    <span>");
#nullable restore
#line 15 "/Views/TieredOrganisation/Clients/_SubscriberItemRow.cshtml"
                     // The Name fallback is read only when FirstName is null, and the empty string
                     // applies only when Name is null as well.
                     Write(string.Format("{0}", (Model.FirstName ?? Model.Name ?? string.Empty).GetInitials(2)));

#line default
#line hidden
#nullable disable
            WriteLiteral(@"</span>
                </div>
                <div class=""user-info"">
                    <span class=""tb-lead"">");
#nullable restore
#line 17 "/Views/TieredOrganisation/Clients/_SubscriberItemRow.cshtml"
                                    // string.Format prints a null argument as nothing. A null
                                    // LastName with FirstName "Ann" gives "Ann " with a trailing
                                    // space.
                                    Write(string.Format("{0} {1}", Model.FirstName, Model.LastName));

#line default
#line hidden
#nullable disable
            WriteLiteral("<span class=\"dot dot-success d-md-none ms-1\"></span></span>\n                    <span>");
#nullable restore
#line 18 "/Views/TieredOrganisation/Clients/_SubscriberItemRow.cshtml"
                      // Write HTML-encodes the email before output.
                      Write(Model.ClientEmail);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"</span>
                </div>
            </div>
        </a>
    </div>

    <div class=""nk-tb-col tb-col-lg"">
        <span>");
#nullable restore
#line 24 "/Views/TieredOrganisation/Clients/_SubscriberItemRow.cshtml"
         // This fills the Organisation column and shows Model.Name. The initials above fall back
         // to the same Name only when FirstName is null.
         Write(Model.Name);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"</span>
    </div>
    <div class=""nk-tb-col tb-col-mb"">
        <span class=""tb-amount"">");
#nullable restore
#line 26 "/Views/TieredOrganisation/Clients/_SubscriberItemRow.cshtml"
                          // Fills the Users column of the header.
                          Write(Model.UsersCount);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"</span>
    </div>
    <div class=""nk-tb-col tb-col-mb"">
        <span class=""tb-amount"">");
#nullable restore
#line 28 "/Views/TieredOrganisation/Clients/_SubscriberItemRow.cshtml"
                          // Fills the Sub Clients column of the header.
                          Write(Model.ClientCount);

#line default
#line hidden
#nullable disable
            WriteLiteral(@"</span>
    </div>
    <div class=""nk-tb-col tb-col-lg"">
        <ul class=""list-status"">
            <li><em");
            // Each status item has the class "icon" followed by the classes from GetIcon. In
            // order, the three items show email, account and password state.
            BeginWriteAttribute("class", " class=\"", 1444, "\"", 1489, 2);
            WriteAttributeValue("", 1452, "icon", 1452, 4, true);
            // AccountActivated is passed as it is, so an activated account shows the green check.
            WriteAttributeValue(" ", 1456, 
#nullable restore
#line 31 "/Views/TieredOrganisation/Clients/_SubscriberItemRow.cshtml"
                                          GetIcon(Model.AccountActivated)

#line default
#line hidden
#nullable disable
            , 1457, 32, false);
            EndWriteAttribute();
            WriteLiteral("></em> <span>Email</span></li>\n            <li><em");
            BeginWriteAttribute("class", " class=\"", 1540, "\"", 1583, 2);
            WriteAttributeValue("", 1548, "icon", 1548, 4, true);
            // The flag is negated so that true always means the good state. AccountLocked = true
            // gives GetIcon(false), which shows the red cross.
            WriteAttributeValue(" ", 1552, 
#nullable restore
#line 32 "/Views/TieredOrganisation/Clients/_SubscriberItemRow.cshtml"
                                          GetIcon(!Model.AccountLocked)

#line default
#line hidden
#nullable disable
            , 1553, 30, false);
            EndWriteAttribute();
            WriteLiteral("></em> <span>Account</span></li>\n            <li><em");
            BeginWriteAttribute("class", " class=\"", 1636, "\"", 1680, 2);
            WriteAttributeValue("", 1644, "icon", 1644, 4, true);
            // This is the same inversion as for the account item: PasswordLocked = true shows the
            // red cross.
            WriteAttributeValue(" ", 1648, 
#nullable restore
#line 33 "/Views/TieredOrganisation/Clients/_SubscriberItemRow.cshtml"
                                          GetIcon(!Model.PasswordLocked)

#line default
#line hidden
#nullable disable
            , 1649, 31, false);
            EndWriteAttribute();
            WriteLiteral(@"></em> <span>Password</span></li>
        </ul>
    </div>
    <div class=""nk-tb-col tb-col-lg"">
        <span>");
#nullable restore
#line 36 "/Views/TieredOrganisation/Clients/_SubscriberItemRow.cshtml"
         // A null CreatedAtUTC becomes the default value of its type and is printed as that date,
         // not left blank. The "d" format is the short date pattern of the current culture.
         Write(Model.CreatedAtUTC.GetValueOrDefault().ToString("d"));

#line default
#line hidden
#nullable disable
            WriteLiteral(@"</span>
    </div>
    <div class=""nk-tb-col tb-col-mb"">
        <span");
            // The badge's class becomes "badge badge-dim X", where X is the colour class chosen
            // for the avatar.
            BeginWriteAttribute("class", " class=\"", 1915, "\"", 1983, 3);
            WriteAttributeValue("", 1923, "badge", 1923, 5, true);
            WriteAttributeValue(" ", 1928, "badge-dim", 1929, 10, true);
#nullable restore
#line 38 "/Views/TieredOrganisation/Clients/_SubscriberItemRow.cshtml"
WriteAttributeValue(" ", 1938, colorSelector.GetColor(Model.OrganisationType), 1939, 44, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral(">\n            <span>");
#nullable restore
#line 39 "/Views/TieredOrganisation/Clients/_SubscriberItemRow.cshtml"
             // Every occurrence of "Asset" in the type's name is removed before SplitByUpperCase
             // from Utilities.Extensions formats it. For example, "AssetManager" becomes "Manager"
             // before splitting.
             Write(Model.OrganisationType.ToString().Replace("Asset", string.Empty).SplitByUpperCase(false, "/"));

#line default
#line hidden
#nullable disable
            WriteLiteral(@"</span>
        </span>
    </div>
    <div class=""nk-tb-col nk-tb-col-tools"">
        <ul class=""nk-tb-actions gx-1"">
            <li class=""nk-tb-action-hidden"">
                <a href=""#"" class=""btn btn-trigger btn-icon"" data-bs-toggle=""tooltip"" data-bs-placement=""top"" title=""Suspend"">
                    <em class=""icon ni ni-user-cross-fill""></em>
                </a>
            </li>
            <li>
                <div class=""drodown"">
                    <a href=""#"" class=""dropdown-toggle btn btn-icon btn-trigger"" data-bs-toggle=""dropdown""><em class=""icon ni ni-more-h""></em></a>
                    <div class=""dropdown-menu dropdown-menu-end"">
                        <ul class=""link-list-opt no-bdr"">
                            <li><a");
            // This edit link builds the same "/clients/edit/" + Id URL as the avatar link, so both
            // must change together.
            BeginWriteAttribute("href", " href=\"", 2856, "\"", 2886, 2);
            WriteAttributeValue("", 2863, "/clients/edit/", 2863, 14, true);
#nullable restore
#line 50 "/Views/TieredOrganisation/Clients/_SubscriberItemRow.cshtml"
WriteAttributeValue("", 2877, Model.Id, 2877, 9, false);

#line default
#line hidden
#nullable disable
            EndWriteAttribute();
            WriteLiteral("><em class=\"icon ni ni-eye\"></em><span>Edit</span></a></li>\n                            <li class=\"divider\"></li>\n");
#nullable restore
#line 52 "/Views/TieredOrganisation/Clients/_SubscriberItemRow.cshtml"
                             // The Resend Email entry is rendered only for accounts that are not
                             // yet activated. Activated accounts get a menu with just Edit and the
                             // divider.
                             if (!Model.AccountActivated)
                            {

#line default
#line hidden
#nullable disable
            WriteLiteral("                                    <li><a class=\"client-email\" data-bs3-toggle=\"modal\"");
            // An attribute with zero value parts writes an empty href="".
            BeginWriteAttribute("href", " href=\"", 3180, "\"", 3187, 0);
            EndWriteAttribute();
            WriteLiteral(" data-client-id=\"");
#nullable restore
#line 54 "/Views/TieredOrganisation/Clients/_SubscriberItemRow.cshtml"
                                                                                                 // The id is written HTML-encoded into
                                                                                                 // data-client-id.
                                                                                                 Write(Model.Id);

#line default
#line hidden
#nullable disable
            WriteLiteral("\"><em class=\"icon ni ni-mail\"></em><span>Resend Email</span></a></li>\n");
#nullable restore
#line 55 "/Views/TieredOrganisation/Clients/_SubscriberItemRow.cshtml"
                            }

#line default
#line hidden
#nullable disable
            // Closes the menu, the tools cell and the row container opened at the top of the row.
            WriteLiteral(@"                        </ul>
                    </div>
                </div>
            </li>
        </ul>
    </div>
</div><!-- .nk-tb-item -->

");
        }
        #pragma warning restore 1998
#nullable restore
#line 68 "/Views/TieredOrganisation/Clients/_SubscriberItemRow.cshtml"


    /// <summary>
    /// Maps true to the green check classes and false to the red cross classes. The callers negate
    /// the locked flags, so each icon reads the same way.
    /// </summary>
    private string GetIcon(bool status)
        => status ? "text-success ni ni-check-circle" : "text-danger ni ni-cross-circle";

#line default
#line hidden
#nullable disable

        /// <summary>
        /// The page activator fills these properties before rendering. Html is typed to the row's
        /// view model.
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
        public global::Microsoft.AspNetCore.Mvc.Rendering.IHtmlHelper<LANBERO.Subscriber.TieredOrganisations.ViewModels.TieredOrganisationSubscriberViewModel> Html { get; private set; }
    }
}
#pragma warning restore 1591
