// Stand-in for the ServiceUtility.Models library (not served by any registry): one error of a service call.
namespace ServiceUtility.Models;

public class ServiceResultError
{
    public string Code { get; set; }

    public string Description { get; set; }
}
