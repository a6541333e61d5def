/*
 * Filters MVC controller discovery by subscriber API type. The constructor fixes a list of
 * controller namespaces to hide, and IsController rejects any controller type whose namespace
 * matches an entry exactly.
 */
using System.Reflection;
using Microsoft.AspNetCore.Mvc.Controllers;
using LANBERO.Subscriber.API.Middlewares.Extensions;

namespace LANBERO.Subscriber.API.Providers.FeatureProvider;

public class SubscriberControllerFeatureProvider : ControllerFeatureProvider
{
    private readonly bool condition;
    private readonly SubscriberAPIType subscriberAPIType;
     private readonly string[] controllerNameSpaces;

    public SubscriberControllerFeatureProvider(bool condition, SubscriberAPIType subscriberAPIType)
    {
        this.condition = condition;
        this.subscriberAPIType = subscriberAPIType;

        // Basic hides both the organisation and tiered controller namespaces, Organisation hides
        // only the tiered one, and TieredOrganisation hides none.
        switch (subscriberAPIType)
        {
            case SubscriberAPIType.Basic:
                this.controllerNameSpaces = new[]
                {
                    "LANBERO.Subscriber.Organisations.API.Controllers",
                    "LANBERO.Subscriber.TieredOrganisations.Controllers"
                };
                break;
            case SubscriberAPIType.Organisation:
                this.controllerNameSpaces = new[]
                {
                    "LANBERO.Subscriber.TieredOrganisations.Controllers"
                };

                break;
            default:
                // An empty list leaves every discovered controller in place.
                this.controllerNameSpaces = new String[] { };
                break;
        }
    }


    protected override bool IsController(TypeInfo typeInfo)
    {
        // Call the base method to check if the type is a controller.
        var isController = base.IsController(typeInfo);

        // Matching is exact, so types in sub-namespaces stay visible, and a type with no namespace
        // never matches.
        if (isController && this.controllerNameSpaces.Contains(typeInfo.Namespace)) {
            return false;
        }
        
        return isController;
    }
}
