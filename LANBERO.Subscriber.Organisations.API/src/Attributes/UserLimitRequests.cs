/*
 * Method-only attribute that holds a resource name; GetResource returns that name, or an empty
 * string when the constructor received null.
 */
namespace LANBERO.Subscriber.Organisations.API.Attributes;

[AttributeUsage(AttributeTargets.Method)]
public class UserLimitRequests : Attribute
{
    private string Resource { get; }

    public UserLimitRequests(string resource)
    {
        Resource = resource;
    }

    public string GetResource()
    {
        return Resource ?? "";
    }
}
