/*
 * Method-level attribute that stores a resource string; GetResource returns an empty string when
 * none was given.
 */
using System;

namespace LANBERO.Subscriber.TieredOrganisations.Attributes;

[AttributeUsage(AttributeTargets.Method)]
public class ClientLimitRequests : Attribute
{
    private string Resource;

    public ClientLimitRequests(string resource)
    {
        Resource = resource;
    }

    public string GetResource()
    {
        return Resource ?? "";
    }
}
