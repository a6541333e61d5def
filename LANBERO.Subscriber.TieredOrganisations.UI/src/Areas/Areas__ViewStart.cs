/*
 * Razor view-start page for Areas. ExecuteAsync sets Layout to "_Layout" and writes one newline,
 * so views under this folder render inside that layout unless they set Layout themselves. The
 * injected helper properties match the ones on the Areas view imports page, and warning 1591 is
 * turned off for the file.
 */
#pragma warning disable 1591

namespace LANBERO.Subscriber.TieredOrganisations.Areas
{
    #line hidden
    using System.Threading.Tasks;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.Mvc.Rendering;
    using Microsoft.AspNetCore.Mvc.ViewFeatures;
    /// <summary>
    /// Two hashes are recorded, one for this file and one for the _ViewImports.cshtml it depends
    /// on, so a change to either source file can be detected.
    /// </summary>
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA256", @"78348d2862461cb440518e3f55ff652d1959b4c063dda257a25e033851a2adcb", @"/Areas/_ViewStart.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorSourceChecksumAttribute(@"SHA256", @"610ab86a6c347241ac2bf8b1f5eac7af66a3a1fda4139d12f9a9b746745beb69", @"/Areas/_ViewImports.cshtml")]
    [global::Microsoft.AspNetCore.Razor.Hosting.RazorCompiledItemMetadataAttribute("Identifier", "/Areas/_ViewStart.cshtml")]
    [global::System.Runtime.CompilerServices.CreateNewOnMetadataUpdateAttribute]
    internal sealed class Areas__ViewStart : global::Microsoft.AspNetCore.Mvc.Razor.RazorPage<dynamic>
    {
        #pragma warning disable 1998
        public override async global::System.Threading.Tasks.Task ExecuteAsync()
        {
#nullable restore
#line 2 "/Areas/_ViewStart.cshtml"
  
    // The layout is named without a folder or extension, so the framework's view location search
    // resolves it; it is not read as a file path.
    Layout = "_Layout";

#line default
#line hidden
#nullable disable
            // Writes the newline that follows the code block in the source file.
            WriteLiteral("\n");
        }
        #pragma warning restore 1998
        /// <summary>
        /// The page activator fills these properties before ExecuteAsync runs. The private setters
        /// keep other code from replacing them.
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
